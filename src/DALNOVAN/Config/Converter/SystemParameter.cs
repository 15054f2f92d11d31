/*
 * Plain data holder for a device ID, a board type string and a brightness correction value.
 */
using System;

namespace DALNOVAN.Config.Converter
{
    public class SystemParameter
    {
        public int DeviceID { get; set; }
        public string XCBoardType { get; set; }
        public double BrightnessCorrection { get; set; }
    }
}
