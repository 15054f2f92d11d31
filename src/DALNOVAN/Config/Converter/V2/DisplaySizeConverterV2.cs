/*
 * Works out how many display lines a device has and how many digits each line holds, using the
 * admin parameters passed to the constructor. ToDisplaySize first calls GetDisplayLines to find
 * the line count, then calls GetLineDigits for each line from 0 up to that count and adds one
 * entry per line. Both helpers read the hex-coded cell size of the same numeric cells, so line N
 * of the result is numeric cell N.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DALNOVAN.CmdInterface.CPU;

namespace DALNOVAN.Config.Converter.V2
{
    internal class DisplaySizeConverterV2
    {
        #region --- Constructors --------------------------------------------------
        /// <summary>
        /// A null handler is rejected here, so the private helpers can use AdminParams without
        /// checking it.
        /// </summary>
        public DisplaySizeConverterV2(XC4AdminParamHandlerV2 adminParams)
        {
            if (adminParams == null)
                throw new ArgumentNullException(nameof(adminParams));

            AdminParams = adminParams;
        }
        #endregion

        #region --- Properties ----------------------------------------------------
        public XC4AdminParamHandlerV2 AdminParams { get; private set; }
        #endregion

        #region --- Methods -------------------------------------------------------
        /// <summary>
        /// Returns false if anything throws, and dispSize may then already hold some lines; true
        /// means every counted line was added.
        /// </summary>
        public bool ToDisplaySize(out DispSizeParam dispSize)
        {
            dispSize = new DispSizeParam();

            try
            {
                // GetDisplayLines returns a value from 0 to NumOfCellsDigits, so GetLineDigits
                // never gets an out-of-range row from this loop.
                int dispLines = GetDisplayLines();

                for (int row = 0; row < dispLines; row++)
                    dispSize.AddLine(row, GetLineDigits(row));
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
        #endregion

        #region --- Private methods -----------------------------------------------
        /// <summary>
        /// Counts the leading numeric cells that are plain display lines and stops at the first
        /// cell that has no size or carries a system token. For example, if cells 0 and 1 have
        /// sizes and plain text, and cell 2's text has an entry that starts with one of
        /// USED_NUM_CELL_TOKENS, the result is 2. If no cell stops the scan, every cell counts.
        /// </summary>
        private int GetDisplayLines()
        {
            List<string> usedTokens = new List<string>();
            usedTokens.AddRange(XC4AdminParamValues.USED_NUM_CELL_TOKENS);

            for (int numCell = 0; numCell < AdminParams.NumOfCellsDigits; numCell++)
            {
                // No digits defined for the used line 
                if (Convert.ToInt32(AdminParams.GetNumCellParam(XC4AdminParamHandlerV2.NumCellParams.NumCellSize, numCell).Value, 16) <= 0)
                    return numCell;

                // The cell text is decoded, then split on ';' into entries, and each entry is
                // trimmed before the prefix test.
                string[] configValues = XC4UserParamValues.DecodeStringEx(AdminParams.GetGenericNumCellParam(XC4AdminParamHandlerV2.GenericNumCellParams.TextNumCell, numCell).Value).Split(new char[] { ';' });
                for (int i = 0; i < configValues.Length; i++)
                {
                    configValues[i] = configValues[i].Trim();
                    for (int j = 0; j < usedTokens.Count; j++)
                    {
                        // The test is a case-sensitive prefix match. The length check keeps
                        // Substring from throwing on entries that are shorter than the token.
                        if (configValues[i].Length >= usedTokens[j].Length && configValues[i].Substring(0, usedTokens[j].Length) == usedTokens[j])
                            return numCell;
                    }
                }
            }
            return AdminParams.NumOfCellsDigits;
        }

        /// <summary>
        /// The digit count is the cell's NumCellSize parsed as hex, so "0A" gives 10. An
        /// out-of-range line throws, and ToDisplaySize catches that.
        /// </summary>
        private int GetLineDigits(int line)
        {
            if (line < 0 || line >= AdminParams.NumOfCellsDigits)
                throw new ArgumentOutOfRangeException("lines");

            return Convert.ToInt32(AdminParams.GetNumCellParam(XC4AdminParamHandlerV2.NumCellParams.NumCellSize, line).Value, 16);
        }
        #endregion
    }
}
