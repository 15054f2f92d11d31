namespace DALNOVAN.CmdInterface.CPU
{
    using System;

    /// <summary>
    /// Parameter handler for parameters defined in "DALNOVAN_Admin_Common.doc"
    /// </summary>
    internal class XC4AdminParamHandlerV1 : XC4ParamHandler
    {
        #region Constants

        /// <summary>
        /// Max number of digits for the permutation positions
        /// </summary>
        public const int MAX_PERMUTATION_DIGITS = 32;

        /// <summary>
        /// Max number of digits for the number of cells.
        /// </summary>
        public const int MAX_NUMCELL_DIGITS = 10;

        /// <summary>
        /// Max number of digits for extra info.
        /// </summary>
        public const int EXTENDED_INFO_DIGITS = 4;

        #endregion

        #region Ctor

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="permutationPositions">number of permutation digits</param>
        /// <param name="numOfCellsDigits">number of digits for the number of cells</param>
        public XC4AdminParamHandlerV1(int permutationPositions, int numOfCellsDigits)
            : base(".")
        {
            // Only the upper bound is checked; a negative count passes, and the loop below then
            // adds no permutation parameters.
            if (permutationPositions > MAX_PERMUTATION_DIGITS)
            {
                throw new ArgumentOutOfRangeException("permutationPositions");
            }

            // Only the upper bound is checked. Zero or a negative count leaves the N and Txt.N
            // digit families empty, so lookups for them find no entry.
            if (numOfCellsDigits > MAX_NUMCELL_DIGITS)
            {
                throw new ArgumentOutOfRangeException("numOfCellsDigits");
            }

            // These are set before the loops below run, because those loops read the properties
            // rather than the constructor arguments.
            PermutationPositions = permutationPositions;
            NumOfCellsDigits = numOfCellsDigits;

            // The three headers must exist before any Init call, since the Init methods use them
            // as the set prefix. With "." as the delimiter, for example, Sys and NumOfCells give
            // "Sys.NumOfCells".
            _headerNumCells = ToNameSpace(new string[] { _sys, _numOfCells });
            _headerPermutation = ToNameSpace(new string[] { _sys, _permutation });
            _headerGeneric = ToNameSpace(new string[] { _sys, _generic });

            // init the dictionary
            for (int d = 0; d < NumOfCellsDigits; ++d)
            {
                // One entry is added per digit 0..NumOfCellsDigits-1 under the "N" prefix. With 10
                // digits that makes ten keys, N0 to N9.
                InitNumCells(d);
            }

            for (int d = 0; d < PermutationPositions; ++d)
            {
                // One entry is added per permutation digit under the "Pos" prefix. With 32
                // positions the digit indices run from 0 to 31.
                InitPermutation(d);
            }

            for (int d = 0; d < NumOfCellsDigits; ++d)
            {
                // The cell-text entries reuse the "N" prefix and the same digit range as the
                // cell-count entries. They are kept apart only by the set header and the enum type
                // used in the key.
                InitGenericNumCellText(d);
            }

            for (int d = 0; d < EXTENDED_INFO_DIGITS; ++d)
            {
                // Always exactly EXTENDED_INFO_DIGITS (4) extended-info entries are added,
                // whatever the constructor arguments, so digits 0..3 are the only valid ones.
                InitGenericInfoExtended(d);
            }


            // The scalar Sys parameters are added last. The dictionary is fully built only after
            // this call, and it is traced once it is complete.
            InitParams();

            // log for debugging
            DictTrace(_dictParams);
        }

        #endregion Ctor

        /// <summary>
        /// Enumeration of the DALNOVAN system parameters.
        /// </summary>
        public enum Params
        {
            /// <summary>
            /// The total number of cells
            /// </summary>
            TotalNumOfCells,

            /// <summary>
            /// The id number
            /// </summary>
            IdNumber,

            /// <summary>
            /// Is display enabled
            /// </summary>
            EnableDisplay,

            /// <summary>
            /// Is ambient enabled.
            /// </summary>
            EnableAmbient,
        }

        /// <summary>
        /// Enumeration for the number of cells parameters
        /// </summary>
        public enum NumCellParams
        {
            /// <summary>
            /// Number of cells (N[0-9])
            /// </summary>
            NumCellSize
        }

        /// <summary>
        /// Enumeration for number of cells' text
        /// </summary>
        public enum GenericNumCellParams
        {
            /// <summary>
            /// Text of the number of cells
            /// </summary>
            TextNumCell
        }

        /// <summary>
        /// Enumeration for DALNOVAN generic extended infomation.
        /// </summary>
        public enum GenericExtendedParams
        {
            /// <summary>
            /// Generic extended information (X[0-4])
            /// </summary>
            InfoExtended
        }

        /// <summary>
        /// Enumeration for the permutation parameters
        /// </summary>
        public enum PermutationParams
        {
            /// <summary>
            /// The permutation char (Pos[0-32])
            /// </summary>
            Pos
        }

        #region Properties

        /// <summary>
        /// Number of permutation digits.
        /// </summary>
        public int PermutationPositions { get; private set; }

        /// <summary>
        /// The number of cells digits.
        /// </summary>
        public int NumOfCellsDigits { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the the parameter for the specified
        /// <see cref="NumCellParams"/> digit.
        /// </summary>
        /// <param name="param">The parameter.</param>
        /// <param name="digit">The digit.</param>
        /// <returns>a parameter instance.</returns>
        public XC4Parameter GetNumCellParam(NumCellParams param, int digit)
        {
            // The key is built from the same enum type, prefix and digit that InitNumCells
            // registered. A digit outside 0..NumOfCellsDigits-1 has no entry, and the dictionary
            // indexer throws.
            string strParamPath = GetIndexParamKey(param.ToString(), typeof(NumCellParams), _num, digit);
            return _dictParams[strParamPath];
        }

        /// <summary>
        /// Gets the the parameter for the specified
        /// <see cref="PermutationParams"/> digit.
        /// </summary>
        /// <param name="param">The parameter.</param>
        /// <param name="digit">The digit.</param>
        public XC4Parameter GetPermutationParam(PermutationParams param, int digit)
        {
            // This is valid only for digits 0..PermutationPositions-1; any other digit has no
            // registered key.
            string strParamPath = GetIndexParamKey(param.ToString(), typeof(PermutationParams), _pos, digit);
            return _dictParams[strParamPath];
        }

        /// <summary>
        /// Get the parameter for the specified <see cref="Params"/>
        /// </summary>
        /// <param name="param">The parameter.</param>
        /// <returns>A parameter instance.</returns>
        public XC4Parameter GetParam(Params param)
        {
            // Every Params member has a matching AddParam in InitParams. A new enum member needs
            // one there too, or this lookup has no key.
            return _dictParams[GetParamKey(param.ToString(), typeof(Params))];
        }

        /// <summary>
        /// Get the parameter for the specified <see cref="GenericNumCellParams"/> digit.
        /// </summary>
        /// <param name="param">The parameter.</param>
        /// <param name="digit">The digit</param>
        /// <returns>A parameter instance.</returns>
        public XC4Parameter GetGenericNumCellParam(GenericNumCellParams param, int digit)
        {
            // This uses the "N" prefix like GetNumCellParam. The enum type passed in is what
            // selects the Txt entry instead of the cell-count entry.
            string strParamPath = GetIndexParamKey(param.ToString(), typeof(GenericNumCellParams), _num, digit);
            return _dictParams[strParamPath];
        }

        /// <summary>
        /// Gets the the parameter for the specified
        /// <see cref="GenericExtendedParams"/> digit.
        /// </summary>
        /// <param name="param">The parameter.</param>
        /// <param name="digit">The digit.</param>
        public XC4Parameter GetGenericExtendedParam(GenericExtendedParams param, int digit)
        {
            // Only digits 0..3 exist, because the constructor always registers exactly
            // EXTENDED_INFO_DIGITS entries.
            string strParamPath = GetIndexParamKey(param.ToString(), typeof(GenericExtendedParams), _extended, digit);
            return _dictParams[strParamPath];
        }

        /// <summary>
        /// Initializes the number of cells parameters.
        /// </summary>
        /// <param name="digit">The digit.</param>
        private void InitNumCells(int digit)
        {
            string[] asEnums = System.Enum.GetNames(typeof(NumCellParams));

            int iEnumIdx = 0;

            // Each cell-count digit is one character wide. The enum has a single member, so
            // asEnums[0] is the only name used.
            AddDecIndexParam(
                _headerNumCells,    // set
                "",                            // no fixed sub-class
                _num,                          // prefix
                digit,                          // digit index
                1,                             // number of chars
                asEnums[iEnumIdx++],           // class opt 1..n
                typeof(NumCellParams));
        }

        /// <summary>
        /// Initializes the permutation parameter for the specified digit.
        /// </summary>
        /// <param name="digit">The digit.</param>
        private void InitPermutation(int digit)
        {
            string[] asEnums = System.Enum.GetNames(typeof(PermutationParams));

            int iEnumIdx = 0;

            // Permutation values are two characters wide, unlike the one-character cell digits.
            AddDecIndexParam(
                _headerPermutation, // set
                "",                            // no fixed sub-class
                _pos,                          // profile name
                digit,                          // digit index
                2,                             // number of chars
                asEnums[iEnumIdx++],           // class opt 1..n
                typeof(PermutationParams));
        }

        /// <summary>
        /// Initializes the DALNOVAN system parameters.
        /// </summary>
        private void InitParams()
        {
            // The profile-name string and the enum name are passed separately. Each pair must stay
            // matched so that GetParam(Params.X) resolves to the entry added here.
            AddParam(
                _sys,                   // sub config
                _totalNumOfCells,       // profile name
                Params.TotalNumOfCells.ToString(),   // class opt 1..n
                typeof(Params));        // enum type

            AddParam(
                _sys,                   // sub config
                _idNumber,              // profile name
                Params.IdNumber.ToString(),          // class opt 1..n
                typeof(Params));        // enum type

            AddParam(
                _sys,                   // sub config
                _enableDisplay,         // profile name
                Params.EnableDisplay.ToString(),     // class opt 1..n
                typeof(Params));        // enum type

            AddParam(
                _sys,                   // sub config
                _enableAmbient,         // profile name
                Params.EnableAmbient.ToString(),     // class opt 1..n
                typeof(Params));        // enum type
        }

        /// <summary>
        /// Initializes the generic number of cells text parameter for the specified digit.
        /// </summary>
        /// <param name="digit">The digit.</param>
        private void InitGenericNumCellText(int digit)
        {
            string[] asEnums = System.Enum.GetNames(typeof(GenericNumCellParams));
            // The header is recomputed for each digit; for example, Sys.Generic plus Txt gives the
            // set Sys.Generic.Txt.
            string strHeader = ToNameSpace(new string[] { _headerGeneric, _text });

            AddDecIndexParam(
                strHeader,                  // set
                "",                         // no fixed sub-class
                _num,                       // profile name
                digit,                      // digit index
                1,                          // number of chars
                asEnums[0],                 // class opt 1..n
                typeof(GenericNumCellParams));
        }

        /// <summary>
        /// Initializes the generic DALNOVAN extended info.
        /// </summary>
        /// <param name="digit">The digit.</param>
        private void InitGenericInfoExtended(int digit)
        {
            string[] asEnums = System.Enum.GetNames(typeof(GenericExtendedParams));
            // The set used here is Sys.Generic.Inf, under the "X" prefix.
            string strHeader = ToNameSpace(new string[] { _headerGeneric, _info });

            AddDecIndexParam(
                strHeader,                  // set
                "",                         // no fixed sub-class
                _extended,                  // profile name
                digit,                      // digit index
                1,                          // number of chars
                asEnums[0],                 // class opt 1..n
                typeof(GenericExtendedParams));

        }

        #endregion

        #region Fields

        // header
        private readonly string _headerNumCells;

        private readonly string _headerPermutation;

        private readonly string _headerGeneric;

        // string tokens
        private readonly string _sys = "Sys";

        private readonly string _totalNumOfCells = "TotalNumOfCells";

        private readonly string _numOfCells = "NumOfCells";

        private readonly string _num = "N";

        private readonly string _enableDisplay = "EnableDisplay";

        private readonly string _enableAmbient = "EnableAmbient";

        private readonly string _permutation = "Permutation";

        private readonly string _pos = "Pos";

        private readonly string _idNumber = "IdNumber";

        private readonly string _generic = "Generic";

        private readonly string _text = "Txt";

        private readonly string _info = "Inf";

        private readonly string _extended = "X";

        #endregion
    }
}
