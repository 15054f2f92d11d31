/*
 * Turns the wizard's XCA display definition into command strings for the sum counter option with
 * external reset. For each display line it stores the variable type as a comment parameter. It
 * then adds either fixed-value parameters, or variable-value parameters plus S0 setup for channels
 * 0 and 1. At the end it converts all collected parameters into set commands in the same list.
 */
using System;
using System.Collections.Generic;
using SolarDisplayConfigurator;
using DALNOVAN.CmdInterface;
using DALNOVAN.Settings.Builder;
using DALNOVAN.XCA.DisplayVariables;

namespace SafetyDisplayConfigurator
{
    /// <summary>
    /// Copy of class XCADisplayTypeConverter. Needed to cover feature XCAOption.SumCountExtReset.
    /// Converts one XCADisplayType to DALNOVAN user parameters for COM
    /// </summary>
    internal class XCADisplayTypeConverterSumCounterExtReset : XCADisplayTypeConverterBase
    {
        // ------------------
        // public methods
        /// <summary>
        /// Default constructor.
        /// </summary>
        public XCADisplayTypeConverterSumCounterExtReset()
        {
        }

        /// <returns>From XC4UserParameterHandler synchronized XC4UserParameter list.</returns>
        public override List<String> ToXC4UserParameter()
        {
            if (UserParams == null)
            {
                throw new ArgumentNullException("UserParams");
            }
            if (WizardData == null)
            {
                throw new ArgumentOutOfRangeException("WizardData");
            }
            if (WizardData.DisplayType == null)
            {
                throw new ArgumentNullException("WizardData.DisplayType");
            }
            if (WizardData.DisplayData == null)
            {
                throw new ArgumentNullException("WizardData.DisplayData");
            }

            XCADisplayType type = WizardData.DisplayType;
            DisplayData data = WizardData.DisplayData;
            List<XC4Parameter> xc4Params = new List<XC4Parameter>();
            List<String> comSource = new List<String>();

            // The builder needs the user parameters before SetS0Setup runs inside the loop below.
            XC4UserParamBuilder.UserParams = UserParams;

            // run all variables 
            for (int varIndex = 0; varIndex < type.Lines; varIndex++)
            {
                // comment display line
                XCADispVar dispVar = type.GetVariable(varIndex);
                String comment = XCAVarTypeConverter.VarTypeToInfo(dispVar.VarType);
                XC4Parameter xc4Param = UserParams.GetNumDisplayParam(XC4UserParamHandler.NumDisplayParams.Comment, varIndex);
                xc4Param.Value = comment;
                xc4Params.Add(xc4Param);

                // If the line's data is not a number, TryParse leaves divisor at 0; data "1000"
                // gives 1000, which becomes channel 0's setting.
                int divisor = 0;
                int.TryParse(data.Get(varIndex), out divisor);

                // Source -1 writes the line's data text as a fixed value and Source 2 reads a
                // variable; any other source throws NotImplementedException.
                if (dispVar.Source == -1)
                {
                    List<XC4Parameter> fixValParams = ToFixValue(dispVar, varIndex, data.Get(varIndex));

                    xc4Params.AddRange(fixValParams);
                }
                else if (dispVar.Source == 2)
                {
                    List<XC4Parameter> variableParams = ToVariableValue(dispVar, varIndex, 0);

                    xc4Params.AddRange(variableParams);

                    // S0 setup entries go into comSource at once, ahead of the parameter set
                    // commands produced after the loop; channel 0 gets the divisor and channel 1
                    // gets 0.
                    XC4UserParamBuilder.SetS0Setup(0, divisor, comSource);
                    XC4UserParamBuilder.SetS0Setup(1, 0, comSource);
                }
                else
                {
                    throw new NotImplementedException("dispVar.Source");
                }
            }

            // The collected line parameters become set commands only now, in the same list that
            // already holds any S0 setup entries.
            XC4ParamConverter.XC4ParamListToSetCmdList(xc4Params.ToArray(), comSource, XC4CpuCmdList.cmdSet);

            return comSource;
        }
    }
}
