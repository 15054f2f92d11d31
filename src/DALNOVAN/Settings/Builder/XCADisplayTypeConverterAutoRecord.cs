/*
 * Converts each line of the wizard's display type into user parameters and commands, for the
 * auto-record setup. Each line gets an info-text comment parameter, then a setup chosen by its
 * source. Source -1 is a fixed value and source 0 is a variable. Source 1 is S0 counter 0, with
 * commands added at once. Source 3 is a fixed-value calculation whose parameters join the display
 * parameters. Any other source throws. All parameters become set commands at the end, after any S0
 * commands.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DALNOVAN.XCA.DisplayVariables;
using DALNOVAN.CmdInterface;
using SolarDisplayConfigurator;


namespace DALNOVAN.Settings.Builder
{
    /// <summary>
    /// Converts Display Data for the DALNOVAN ALS CPU
    /// </summary>
    /// <remarks>
    /// Energy Counter Source must be S0 (index 1).
    /// </remarks>
    [CLSCompliant(false)]
    class XCADisplayTypeConverterAutoRecord : XCADisplayTypeConverterBase
    {
        public XCADisplayTypeConverterAutoRecord()
        {
        }

        /// <summary>
        /// Converts the contained display type and data into and dalnovan user parameter
        /// </summary>
        /// <returns>Liste der Kommandostrings</returns>
        public override List<string> ToXC4UserParameter()
        {
            if (UserParams == null)
                throw new ArgumentNullException("UserParams");

            if (WizardData == null)
                throw new ArgumentOutOfRangeException("WizardData");

            if (WizardData.DisplayType == null)
                throw new ArgumentNullException("WizardData.DisplayType");

            if (WizardData.DisplayData == null)
                throw new ArgumentNullException("WizardData.DisplayData");

            // parameter shortcut
            XCADisplayType type = WizardData.DisplayType;
            DisplayData data = WizardData.DisplayData;

            List<XC4Parameter> paramList = new List<XC4Parameter>();
            List<String> cmdList = new List<string>();

            // The shared static builder handler must be set before SetS0Setup and CalcFixSettings
            // run.
            XC4UserParamBuilder.UserParams = UserParams;

            for (int line = 0; line < type.Lines; line++)
            {
                XCADispVar dispVar = type.GetVariable(line);

                // Info-Text
                String typeText = XCAVarTypeConverter.VarTypeToInfo(dispVar.VarType, -1);
                XC4Parameter infoParam = UserParams.GetNumDisplayParam(
                    XC4UserParamHandler.NumDisplayParams.Comment, line);
                infoParam.Value = typeText;
                paramList.Add(infoParam);

                int displVar = 0;
                // If the line data is not an integer, displVar stays 0. For example, "250" gives
                // 250 and an empty string gives 0.
                Int32.TryParse(data.Get(line), out displVar);

                if (dispVar.Source == -1)
                {
                    // <-1> fixwert gewaehlt, kein weiteres setup notwendig.
                    List<XC4Parameter> param = ToFixValue(dispVar, line, data.Get(line));
                    paramList.AddRange(param);
                }
                else if (dispVar.Source == 0)
                {
                    List<XC4Parameter> param = ToVariableValue(dispVar, line, displVar);
                    paramList.AddRange(param);
                }
                else if (dispVar.Source == 1)
                {
                    List<XC4Parameter> param = ToVariableValue(dispVar, line, 0);
                    paramList.AddRange(param);
                    // The counter index is fixed at 0, which matches what CounterIndex returns for
                    // source 1.
                    XC4UserParamBuilder.SetS0Setup(0, displVar, cmdList);
                }
                else if (dispVar.Source == 3)
                {
                    List<XC4Parameter> param = ToVariableValue(dispVar, line, 0);
                    paramList.AddRange(param);

                    // Source 3 sends the parsed value to a fixed-value calculation instead of an
                    // S0 counter. Its result is a parameter list, so it turns into commands
                    // together with the display parameters.
                    param = XC4UserParamBuilder.CalcFixSettings(0, 2, displVar, 1);    
                    paramList.AddRange(param);
                }

                else
                {
                    // Source 2, which the other converter accepts, is not handled here and throws.
                    throw new NotImplementedException("dispVar.Source");
                }

            }
            // Set commands for all collected parameters follow any S0 commands already added for
            // source 1 lines.
            XC4ParamConverter.XC4ParamListToSetCmdList(paramList.ToArray(), cmdList,
                   XC4CpuCmdList.cmdSet);
            return cmdList;


        }
    }
      
}
