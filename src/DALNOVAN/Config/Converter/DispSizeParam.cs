using System.Collections.Generic;

namespace DALNOVAN.Config.Converter
{
    /// <summary>
    /// Size of a display as its admin parameters define it: the digit count of each line.
    /// </summary>
    public class DispSizeParam
    {
        private readonly SortedDictionary<int, int> _lineDigits = new SortedDictionary<int, int>();

        public void AddLine(int line, int digits)
        {
            _lineDigits[line] = digits;
        }
    }
}
