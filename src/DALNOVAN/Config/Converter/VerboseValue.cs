/*
 * Numeric display entry that also carries a free text value.
 */
using System;

namespace DALNOVAN.Config.Converter
{
    public class VerboseValue : SysNumDispConfig
    {
        public string Text { get; set; }
    }
}
