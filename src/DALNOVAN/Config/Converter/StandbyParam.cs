/*
 * Plain data holder for a standby enable flag and integer start and end times.
 */
using System;
using DALNOVAN.Exceptions;

namespace DALNOVAN.Config.Converter
{
    public class StandbyParam
    {
        public bool Enabled { get; set; }
        public int StartTimeSec { get; set; }
        public int EndTimeSec { get; set; }
    }
}
