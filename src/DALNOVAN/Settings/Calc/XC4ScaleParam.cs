namespace DALNOVAN.Settings.Calc
{
    /// <summary>
    /// XC4ScalingParam entry
    /// </summary>
    class XC4ScaleParam
    {
        /// <summary>
        /// Scale factor
        /// </summary>
        public int ScaleFactor { get; set;}
        /// <summary>
        /// Shift number
        /// </summary>
        public int ShiftNum { get; set;}
        /// <summary>
        /// Offset
        /// </summary>
        public int Offset { get; set; }
    }
}
