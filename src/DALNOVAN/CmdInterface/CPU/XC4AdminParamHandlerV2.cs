namespace DALNOVAN.CmdInterface.CPU
{
    using System;

    /// <summary>
    /// Param handler for DALNOVAN Admin parameters.
    /// </summary>
    internal class XC4AdminParamHandlerV2 : XC4ParamHandler
    {
        #region Constants

        /// <summary>
        /// Max number of digits for the permutation positions
        /// </summary>
        public const int MAX_PERMUTATION_DIGITS = 40;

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
        public XC4AdminParamHandlerV2(int permutationPositions, int numOfCellsDigits)
            : base(".")
        {
            // As in V1, only the upper bound is checked. V2 allows up to 40 permutation positions
            // instead of 32.
            if (permutationPositions > MAX_PERMUTATION_DIGITS)
            {
                throw new ArgumentOutOfRangeException("permutationPositions");
            }

            // Zero or a negative count leaves the N and Txt.N digit families empty.
            if (numOfCellsDigits > MAX_NUMCELL_DIGITS)
            {
                throw new ArgumentOutOfRangeException("numOfCellsDigits");
            }

            // These are assigned before the loops below, which read the properties.
            PermutationPositions = permutationPositions;
            NumOfCellsDigits = numOfCellsDigits;

            // The headers must be built before any Init call uses them as a set prefix.
            _headerNumCells = ToNameSpace(new string[] { _sys, _numOfCells });
            _headerPermutation = ToNameSpace(new string[] { _sys, _permutation });
            _headerGeneric = ToNameSpace(new string[] { _sys, _generic });

            // init the dictionary
            for (int d = 0; d < NumOfCellsDigits; ++d)
            {
                // One cell-count entry is added per digit 0..NumOfCellsDigits-1 under the "N"
                // prefix.
                InitNumCells(d);
            }

            for (int d = 0; d < PermutationPositions; ++d)
            {
                // One entry is added per permutation digit. With 40 positions the digit indices
                // run from 0 to 39.
                InitPermutation(d);
            }

            for (int d = 0; d < NumOfCellsDigits; ++d)
            {
                // These entries share the "N" prefix with the cell counts and are distinguished by
                // the Sys.Generic.Txt set and the enum type.
                InitGenericNumCellText(d);
            }

            for (int d = 0; d < EXTENDED_INFO_DIGITS; ++d)
            {
                // Always exactly four extended-info entries are added, for digits 0..3.
                InitGenericInfoExtended(d);
            }


            // The scalar Sys parameters come last. V2 has no EnableDisplay entry, but it adds
            // MaxIntensity, RtcDirect, VerbosityMode and TestMode.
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
            /// The total number of cells.
            /// </summary>
            TotalNumOfCells,

            /// <summary>
            /// The id number.
            /// </summary>
            IdNumber,
            
            /// <summary>
            /// Is ambient enabled.
            /// </summary>
            EnableAmbient,

            /// <summary>
            /// maximum intensity value.
            /// </summary>
            MaxIntensity,

            /// <summary>
            /// Set rtc dierct
            /// </summary>
            RtcDirect,

            /// <summary>
            /// Set verbosity mode
            /// </summary>
            VerbosityMode,

            /// <summary>
            /// Is test mode enabled
            /// </summary>
            TestMode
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
            /// The permutation char (Pos[0-40])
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
            // Digits outside 0..NumOfCellsDigits-1 have no key, and the indexer throws.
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
            // This is valid only for digits 0..PermutationPositions-1, up to 39.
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
            // Every member of V2 Params must have an AddParam in InitParams, or this lookup finds
            // no key.
            return _dictParams[GetParamKey(param.ToString(), typeof(Params))];
        }

        /// <summary>
        /// Get the parameter for the specified <see cref="GenericNumCellParams"/> digit.
        /// </summary>
        /// <param name="param">The parameter.</param>
        /// <param name="digit">The digit.</param>
        /// <returns>A parameter instance.</returns>
        public XC4Parameter GetGenericNumCellParam(GenericNumCellParams param, int digit)
        {
            // The enum type is what separates this key from the cell-count key with the same "N"
            // prefix and digit.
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
            // Only digits 0..3 are registered.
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

            int eIdx = 0;

            // Each cell-count digit is one character wide.
            AddDecIndexParam(
                _headerNumCells,    // set
                "",                            // no fixed sub-class
                _num,                          // prefix
                digit,                          // digit index
                1,                             // number of chars
                asEnums[eIdx++],           // class opt 1..n
                typeof(NumCellParams));
        }

        /// <summary>
        /// Initializes the permutation parameter for the specified digit.
        /// </summary>
        /// <param name="digit">The digit.</param>
        private void InitPermutation(int digit)
        {
            string[] asEnums = Enum.GetNames(typeof(PermutationParams));

            int eIdx = 0;

            // Permutation values are two characters wide.
            AddDecIndexParam(
                _headerPermutation, // set
                "",                            // no fixed sub-class
                _pos,                          // profile name
                digit,                          // digit index
                2,                             // number of chars
                asEnums[eIdx++],           // class opt 1..n
                typeof(PermutationParams));
        }

        /// <summary>
        /// Initializes the DALNOVAN system parameters.
        /// </summary>
        private void InitParams()
        {
            // The order of these calls does not matter for lookup; each one pairs a profile string
            // with the Params name of the same name.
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
                _enableAmbient,         // profile name
                Params.EnableAmbient.ToString(),     // class opt 1..n
                typeof(Params));        // enum type

            AddParam(
                _sys,                   // sub config
                _maxIntensity,         // profile name
                Params.MaxIntensity.ToString(),     // class opt 1..n
                typeof(Params));        // enum type

            AddParam(
                _sys,                   // sub config
                _rtcDirect,         // profile name
                Params.RtcDirect.ToString(),     // class opt 1..n
                typeof(Params));        // enum type

            AddParam(
                _sys,                   // sub config
                _verbosityMode,         // profile name
                Params.VerbosityMode.ToString(),     // class opt 1..n
                typeof(Params));        // enum type

            AddParam(
                _sys,                   // sub config
                _testMode,         // profile name
                Params.TestMode.ToString(),     // class opt 1..n
                typeof(Params));        // enum type
        }

        /// <summary>
        /// Initializes the generic number of cells text parameter for the specified digit.
        /// </summary>
        /// <param name="digit">The digit.</param>
        private void InitGenericNumCellText(int digit)
        {
            string[] asEnums = System.Enum.GetNames(typeof(GenericNumCellParams));
            string strHeader = ToNameSpace(new string[] { _headerGeneric, _text });

            // The set here is Sys.Generic.Txt, one character per digit.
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
            string strHeader = ToNameSpace(new string[] { _headerGeneric, _info });

            // The set here is Sys.Generic.Inf, under the "X" prefix.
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

        private readonly string _enableAmbient = "EnableAmbient";

        private readonly string _maxIntensity = "MaxIntensity";

        private readonly string _rtcDirect = "RtcDirect";

        private readonly string _verbosityMode = "VerbosityMode";

        private readonly string _testMode = "TestMode";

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
