namespace SafetyDisplayConfigurator
{
    /// <summary>
    /// Options for XCA: Solar
    /// </summary>
    enum XCAOptions
    {
        /// <summary>
        ///  Set to default values.
        /// </summary>
        Default = 0,
        /// <summary>
        ///  Enable Reset button.
        /// </summary>
        ExtReset = 1,
        /// <summary>
        ///  Enable ExtReset, and Countdown variable.
        /// </summary>
        ExtResetCount = 2,
        /// <summary>
        ///  Enable ExtReset, Countdown variable and total occurrence variable.
        /// </summary>
        SumCountExtReset= 3,
        
    }

}
