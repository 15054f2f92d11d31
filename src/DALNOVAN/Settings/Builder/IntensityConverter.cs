using System;
using System.Collections.Generic;
using System.Linq;
using DALNOVAN.CmdInterface;
using SolarDisplayConfigurator;

namespace DALNOVAN.Settings.Builder
{
    class IntensityConverter : SysNumDispConverter
    {
        public IntensityConverter() 
        {
        }

        /// <summary>
        /// Convert Xls to IntensityValues
        /// </summary>
        /// <param name="values">Readed IntensityValues</param>
        public void ToIntensity(out IntensityValue[] values)
        {
            if (_adminParams == null)
            {
                throw new System.ArgumentNullException("_adminParams");
            }

            values = new IntensityValue[0];
            List<IntensityValue> intensityValues = new List<IntensityValue>();
            int[] numCellIndexes = GetNumCell("I");
            if (numCellIndexes.Length == 0)
            {
                return;
            }

            try
            {
                for (int i = 0; i < numCellIndexes.Length; i++)
                {
                    IntensityValue value = new IntensityValue();
                    InitSysNumDispConfig(value, numCellIndexes[i], "I");
                    // Each value is added before parsing, so invalid entries are returned too,
                    // with their ErrMsg and Valid left unset.
                    intensityValues.Add(value);

                    if (ParseIntensityConfig(value))
                    {
                        value.Valid = true;
                    }
                }
            }
            finally
            {
                // This runs even when InitSysNumDispConfig throws, so the caller's variable
                // receives the entries built so far while the exception still propagates.
                values = intensityValues.ToArray();
            }
        }

        public override List<string> ToXC4UserParameter()
        {
            List<string> cmds = base.ToXC4UserParameter();

            List<XC4Parameter> cpuParams = new List<XC4Parameter>();
            
            if (_wizardData.IntensityValues == null)
            {
                // A missing list throws instead of yielding the base commands alone.
                throw new System.ArgumentNullException("_wizardData.IntensityValues");
            }

            for (int i = 0; i < _wizardData.IntensityValues.Length; i++)
            {
                IntensityValue xlsValue = _wizardData.IntensityValues[i];

                if (xlsValue.Valid)
                {
                    XC4Parameter tempParam = _userParams.GetNumDisplayParam(XC4UserParamHandler.NumDisplayParams.IntensityMode, xlsValue.NumCellIndex);
                    tempParam.Value = xlsValue.Intensity.ToString();
                    cpuParams.Add(tempParam);
                }
            }

            XC4ParamConverter.XC4ParamListToSetCmdList(cpuParams.ToArray(), cmds, XC4CpuCmdList.cmdSet);
            return cmds;
        }

        bool ParseIntensityConfig(IntensityValue value)
        {
            if (value.Config == null)
            {
                value.Config = "";
            }

            // A null or empty config returns false without setting ErrMsg.
            if (value.Config.Length < 1)
            {
                return false;
            }

            int intensity;

            // Only the first character is read, so 2abc gives intensity 2 and 12 gives 1.
            if (int.TryParse(value.Config.Substring(0, 1), out intensity) == false )
            {
                value.ErrMsg = "Wert muss eine Ganze Zahl zwischen 0 und 3 sein.\r\n";
                return false;
            }

            // After the one-character parse, only the digits 4 to 9 can fail this range check.
            if ((intensity < 0) || (intensity > 3))
            {
                value.ErrMsg = "Wert außerhalb des Wertebereichs (0-3).\r\n";
                return false;
            }
            else
            {
                value.Intensity = intensity;
            }

            return true;
        }

    }
}
