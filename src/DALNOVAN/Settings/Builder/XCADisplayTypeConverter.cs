/*
 * Converts each line of the wizard's display type into user parameters and commands. For each line
 * it first writes an info-text comment parameter. It then chooses the setup by the line's source:
 * a fixed value (-1), a variable (0), or S0 counter source 1 or 2, which also adds S0 setup
 * commands straight into cmdList. At the end, all collected parameters become set commands and are
 * appended after those S0 commands.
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
    /// Konvertiert die Systemvariable QueryEnergy vom DALNOVAN Format
    /// ins Internformat
    /// </summary>
    [CLSCompliant(false)]
    class XCADisplayTypeConverter : XCADisplayTypeConverterBase
    {
        public XCADisplayTypeConverter()
        {
        }

        /// <summary>
        /// Konvertiert in einen DALNOVAN-Parameter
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
     
            // The builder's UserParams is static and shared, so it is set here before SetS0Setup
            // uses it in the loop.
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
               // If the line data is not an integer, TryParse leaves displVar at 0. For example,
               // "12" gives 12 and "abc" gives 0.
               Int32.TryParse(data.Get(line), out displVar);
               
                    // A source other than -1, 0, 1 or 2 adds only the comment parameter for that
                    // line.
                    if (dispVar.Source == -1)
                    {
                        // <-1> fixwert gewaehlt, kein weiteres setup notwendig.
                        List<XC4Parameter> param = ToFixValue(dispVar, line, data.Get(line));
                        paramList.AddRange(param);
                    } else if (dispVar.Source == 0)
                    {
                        List<XC4Parameter> param = ToVariableValue(dispVar, line, displVar);
                        paramList.AddRange(param);
                    } else if (dispVar.Source == 1 || dispVar.Source == 2)
                    {
                        // A counter line shows variable 0, and the parsed value goes to the S0
                        // setup. Source 1 uses counter 0 and source 2 uses counter 1, through
                        // CounterIndex.
                        List<XC4Parameter> param = ToVariableValue(dispVar, line, 0);
                        paramList.AddRange(param);
                        XC4UserParamBuilder.SetS0Setup(XCACpuParamsDef.CounterIndex(dispVar.Source), displVar, cmdList);
                    }

            }
            // The S0 commands are already in cmdList, so the parameter commands follow them.
            XC4ParamConverter.XC4ParamListToSetCmdList(paramList.ToArray(), cmdList,
                   XC4CpuCmdList.cmdSet);
            return cmdList;

                        
} 

}
}
