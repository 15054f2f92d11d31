namespace SolarDisplayConfigurator {
    /// <summary>
    /// Superclass for device model number display configuration.
    /// </summary>
    public abstract class SysNumDispConfig {
        /// <summary>
        /// Cell index in XC-CPU parameter list
        /// </summary>
        public virtual int NumCellIndex { get; set; }
        /// <summary>
        /// Number of display digits
        /// </summary>
        public virtual int Digits { get; set; }
        /// <summary>
        /// Configuration name
        /// </summary>
        public virtual string Config { get; set; }
        /// <summary>
        /// True - configuration is valid
        /// </summary>
        public virtual bool Valid { get; set; }
        /// <summary>
        /// If Valid==False describe what went wrong
        /// </summary>
        public virtual string ErrMsg { get; set; }
    }
}
