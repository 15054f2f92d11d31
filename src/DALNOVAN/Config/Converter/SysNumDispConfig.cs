/*
 * Abstract base for numeric display entries: the cell index, digit count, raw config string,
 * validity flag and error text that the V2 converters fill in.
 */
using System;

namespace DALNOVAN.Config.Converter
{
    public abstract class SysNumDispConfig
    {
        public virtual int NumCellIndex { get; set; }
        public virtual int Digits { get; set; }
        public virtual string Config { get; set; }
        public virtual bool Valid { get; set; }
        public virtual string ErrMsg { get; set; }
    }
}
