/*
 * Works out the number of display lines and the digits in each from admin parameters. Lines are
 * counted from numcell 0 upward. Counting stops at the first cell that has no size or that holds a
 * system display token. Each counted line then adds its hex-encoded size to a DispSizeParam.
 */
using System;
using System.Collections.Generic;

using DALNOVAN.CmdInterface;
using DALNOVAN.CmdInterface.CPU;

namespace DALNOVAN.Config.Converter.V1 {
    
    /// <summary>
    /// Converter class for display size
    /// </summary>
    /// <remarks>
    /// FW: V1
    /// XC-Board: DALNOVAN
    /// </remarks>
    class DisplaySizeConverterV1 {
        
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="adminParams">admin params</param>
        public DisplaySizeConverterV1(XC4AdminParamHandlerV1 adminParams) {
            
            if (adminParams == null) {
                throw new System.ArgumentNullException("adminParams");
            }

            // The handler is fixed at construction; outside code cannot replace it.
            AdminParams = adminParams;
        }


        /// <summary>
        /// Admin params
        /// </summary>
        public XC4AdminParamHandlerV1 AdminParams { get; private set; }


        /// <summary>
        /// Convert AdminParams to admin param
        /// </summary>
        /// <param name="dispSize">display size (out)</param>
        /// <returns>false = error e.g. display size not configured</returns>
        public bool ToDisplaySize(out DispSizeParam dispSize) {

            // On failure callers get this object, holding any lines added before the exception.
            dispSize = new DispSizeParam();

            try {
                int nLines = GetDisplayLines();

                for (int i = 0; i < nLines; i++) {
                    dispSize.AddLine(i, GetLineDigits(i));
                }
            }
            catch (Exception) {
                return false;
            }

            return true;
        }


        /// <summary>
        /// Returns the zero-based index of the first cell that ends the display, which is also the
        /// number of lines before it. For example, plain cells 0 and 1 followed by a cell holding a
        /// date token gives 2.
        /// </summary>
        private int GetDisplayLines() {

            List<string> tokensToCheck = new List<string>();
            tokensToCheck.AddRange(XC4AdminParamValues.USED_NUM_CELL_TOKENS);

            for (int i = 0; i < AdminParams.NumOfCellsDigits; i++) {
                // Sizes are stored as hex text, so "0A" reads as 10. A value of 0 or below ends
                // the count.
                if (Convert.ToInt32(AdminParams.GetNumCellParam(XC4AdminParamHandlerV1.NumCellParams.NumCellSize, i).Value, 16) <= 0) {
                    return i;
                }

                //semicolon separated parameter list e.g. S7;D6;.5x6;B255;P255;:240

                string[] tokenParams = XC4UserParamValues.DecodeStringEx(AdminParams.GetGenericNumCellParam(XC4AdminParamHandlerV1.GenericNumCellParams.TextNumCell, i).Value).Split(';');
                for (int j = 0; j < tokenParams.Length; j++) {
                    tokenParams[j] = tokenParams[j].Trim();

                    for (int k = 0; k < tokensToCheck.Count; k++) {
                        //check char count -> prevent IndexOutOfRangeException
                        if (tokenParams[j].Length >= tokensToCheck[k].Length) {
                            // Prefix match: a token longer than the checked entry still counts if
                            // it starts with it.
                            if (tokenParams[j].Substring(0, tokensToCheck[k].Length) == tokensToCheck[k]) {
                                //Display size of current line -> zero based
                                return i;
                            }
                        }
                    }
                }
            }

            // If no cell ends the display, every cell is a line.
            return AdminParams.NumOfCellsDigits;
        }


        private int GetLineDigits(int line) {

            // Guards the index before reading the size, which is parsed the same way as in
            // GetDisplayLines.
            if (line < 0 || line >= AdminParams.NumOfCellsDigits) {
                throw new ArgumentOutOfRangeException("lines");
            }

            return Convert.ToInt32(AdminParams.GetNumCellParam(XC4AdminParamHandlerV1.NumCellParams.NumCellSize, line).Value, 16);
        }

    }
}
