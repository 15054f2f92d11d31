/*
 * Relay device kinds: none, or an LED field in one of four colors.
 */
using System;

namespace DALNOVAN.Config.Converter
{
    public enum RelayDeviceType
    {
        None,
        LedFieldRed,
        LedFieldGreen,
        LedFieldYellow,
        LedFieldWhite
    }
}
