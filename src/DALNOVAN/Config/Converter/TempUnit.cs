using System;

namespace DALNOVAN.Config.Converter
{
    public enum TempUnit
    {
        /// <summary>
        /// Degree Celcius
        /// </summary>
        C,
        /// <summary>
        /// Degree Fahrenheit
        /// </summary>
        F
    }
}
