/*
 * Registers the display's admin parameters with the base handler and offers typed getters for
 * them. The constructor checks the two counts against their maxima and builds the Sys namespace
 * headers. It then registers one num-cell size and one generic text entry per num-cell digit, and
 * one permutation entry per position. After those come a fixed four extended info entries and four
 * plain Sys entries, and the dictionary is traced last. Each getter rebuilds the key from the enum
 * member, its enum type and the index prefix its Init method used, so getter and registration must
 * stay in step.
 */
using System;
using System.Linq;

namespace DALNOVAN.CmdInterface
{
    internal class XC4AdminParamHandler : XC4ParamHandler
    {
        // excluded are rs232-name-space coz these values can't be saved permanently
        // varibale definition here
        public const int MAX_PERMUTATION_DIGITS = 32;
        public const int MAX_NUMCELL_DIGITS = 10;
        /// <summary>
        /// Fixed count of extended info entries, registered whatever the constructor arguments are.
        /// </summary>
        public const int EXTENDED_INFO_DIGITS = 4;

        // fix values defined by definition
        private readonly String _headerNumCells;
        private readonly String _headerPermutation;
        private readonly String _headerGeneric;
        private readonly String _sys = "Sys";
        private readonly String _totalNumOfCells = "TotalNumOfCells";
        private readonly String _numOfCells = "NumOfCells";
        /// <summary>
        /// Index prefix for both num-cell and generic text entries; permutation entries use _pos
        /// and extended info entries use _extended.
        /// </summary>
        private readonly String _num = "N";

        private readonly String _enableDisplay = "EnableDisplay";
        private readonly String _enableAmbient = "EnableAmbient";

        private readonly String _permutation = "Permutation";
        private readonly String _pos = "Pos";

        private readonly String _idNumber = "IdNumber";

        private readonly String _generic = "Generic";
        private readonly String _text = "Txt";
        private readonly String _info = "Inf";
        private readonly String _extended = "X";

        public const String DELIMITER = ".";
        public const String VAL_FALSE = "false";
        public const String VAL_TRUE = "true";

        // entries of enums need the same order and spelling like the concerned dalnovan-param.iddx
        public enum Params
        {
            TotalNumOfCells,
            IdNumber,
            EnableDisplay,
            EnableAmbient
        }

        public enum NumCellParams
        {
            NumCellSize
        }

        public enum PermutationParams
        {
            Pos
        }

        public enum GenericNumCellParams
        {
            TextNumCell
        }

        public enum GenericExtendedParams
        {
            InfoExtended
        }

        // setting a numCell for serial numeric display
        public const String STRING_TOKEN = "\"";
        public const char TXT_NUM_CELL_DELIMITTER = ';';
        public const String TXT_NUM_CELL_NOT_USE = "X";
        public const String TXT_NUM_CELL_RELAY_DEVICE = "r";
        public const String TXT_NUM_CELL_TEMPERATURE = "t";
        public const String TXT_NUM_CELL_HUMIDITY = "f";
        public const String TXT_NUM_CELL_DATE = "D";
        public const String TXT_NUM_CELL_TIME = "T";
        public const String TXT_NUM_CELL_VERBOSE = "v";
        public const String TXT_NUM_CELL_INTENSITY = "I";

        // -------------
        // properties

        public int PermutationPositions { get; private set; }

        public int NumOfCellsDigits { get; private set; }

        // -------------
        // constructor
        public XC4AdminParamHandler(int permutationPositions, int numOfCellsDigits)
            :
            base(".")
        {
            // Only upper bounds are checked; a negative count passes and simply makes the matching
            // loops below register nothing.
            if (permutationPositions > MAX_PERMUTATION_DIGITS)
            {
                throw new ArgumentOutOfRangeException("permutationPositions");
            }
            if (numOfCellsDigits > MAX_NUMCELL_DIGITS)
            {
                throw new ArgumentOutOfRangeException("numOfCellsDigits");
            }
            PermutationPositions = permutationPositions;
            NumOfCellsDigits = numOfCellsDigits;
            // setting spelling of names
            _headerNumCells = ToNameSpace(_sys, _numOfCells);
            _headerPermutation = ToNameSpace(_sys, _permutation);
            _headerGeneric = ToNameSpace(_sys, _generic);

            // creating all params
            for (int i = 0; i < NumOfCellsDigits; i++)
            {
                InitNumCells(i);
            }
            for (int i = 0; i < PermutationPositions; i++)
            {
                InitPermutation(i);
            }
            // Generic text entries use the same digit count as the num-cell entries, so each digit
            // n exists in both sections.
            for (int i = 0; i < NumOfCellsDigits; i++)
            {
                InitGenericNumCellText(i);
            }
            for (int i = 0; i < EXTENDED_INFO_DIGITS; i++)
            {
                InitGenericInfoExtended(i);
            }

            // Plain Sys entries are registered last; their lookups carry no index.
            InitParams();

            // trace
            DictTrace(_dictParams);
        }

        // ----------------
        // public methods

        // access params from the outside
        // dictParam, nameSpace and key names are stored internal because of running time
        public XC4Parameter GetNumCellParam(NumCellParams param, int digit)
        {
            // digit must be below NumOfCellsDigits, the range InitNumCells registered.
            return _dictParams[GetIndexParamKey(param.ToString(), typeof(NumCellParams), _num, digit)];
        }

        public XC4Parameter GetPermutationParam(PermutationParams param, int digit)
        {
            // digit must be below PermutationPositions, the range InitPermutation registered.
            return _dictParams[GetIndexParamKey(param.ToString(), typeof(PermutationParams), _pos, digit)];
        }

        public XC4Parameter GetParam(Params param)
        {
            return _dictParams[GetParamKey(param.ToString(), typeof(Params))];
        }

        public XC4Parameter GetGenericNumCellParam(GenericNumCellParams param, int digit)
        {
            // Uses the same "N" prefix as GetNumCellParam; the enum type passed here must be the
            // one InitGenericNumCellText registered with.
            return _dictParams[GetIndexParamKey(param.ToString(), typeof(GenericNumCellParams), _num, digit)];
        }

        public XC4Parameter GetGenericExtendedParam(GenericExtendedParams param, int digit)
        {
            // digit must lie from 0 to 3, the EXTENDED_INFO_DIGITS range registered in the
            // constructor.
            return _dictParams[GetIndexParamKey(param.ToString(), typeof(GenericExtendedParams), _extended, digit)];
        }

        // --------------
        // private methods

        // init params
        private void InitNumCells(int digit)
        {
            String[] names = Enum.GetNames(typeof(NumCellParams));
            int i = 0;
            AddDecIndexParam(_headerNumCells, "", _num, digit, 1, names[i++], typeof(NumCellParams));
        }

        private void InitPermutation(int digit)
        {
            String[] names = Enum.GetNames(typeof(PermutationParams));
            int i = 0;
            AddDecIndexParam(_headerPermutation, "", _pos, digit, 2, names[i++], typeof(PermutationParams));
        }

        private void InitParams()
        {
            // Names are taken from the Params members directly, so these keys depend on member
            // spelling rather than on member position.
            AddParam(_sys, _totalNumOfCells, Params.TotalNumOfCells.ToString(), typeof(Params));
            AddParam(_sys, _idNumber, Params.IdNumber.ToString(), typeof(Params));
            AddParam(_sys, _enableDisplay, Params.EnableDisplay.ToString(), typeof(Params));
            AddParam(_sys, _enableAmbient, Params.EnableAmbient.ToString(), typeof(Params));
        }

        private void InitGenericNumCellText(int digit)
        {
            // The enum has one member, so its first name is taken directly instead of through a
            // running counter.
            String name = Enum.GetNames(typeof(GenericNumCellParams))[0];
            String nSpace = ToNameSpace(_headerGeneric, _text);
            AddDecIndexParam(nSpace, "", _num, digit, 1, name, typeof(GenericNumCellParams));
        }

        private void InitGenericInfoExtended(int digit)
        {
            String name = Enum.GetNames(typeof(GenericExtendedParams))[0];
            // Extended info entries go under the generic header plus _info and are indexed with
            // the _extended prefix.
            String nSpace = ToNameSpace(_headerGeneric, _info);
            AddDecIndexParam(nSpace, "", _extended, digit, 1, name, typeof(GenericExtendedParams));
        }
    }
}
