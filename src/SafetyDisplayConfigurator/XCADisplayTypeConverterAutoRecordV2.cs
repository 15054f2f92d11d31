using System;
using System.Collections.Generic;
using System.Linq;
using SafetyDisplayConfigurator.ConfigBuilder.CPU;
using DALNOVAN.CmdInterface.CPU;
using DALNOVAN.Config.Builder;
using DALNOVAN.CmdInterface;
using SafetyDisplayConfigurator.XCAType.V2;
using SafetyDisplayConfigurator.XCAType;

namespace SafetyDisplayConfigurator
{
    /// <summary>
    /// Turns each display line of the wizard data into DALNOVAN user parameters, then into device set
    /// commands.
    /// </summary>
    class XCADisplayTypeConverterAutoRecordV2 : XCADisplayTypeConverterBaseV2
    {
        public XCADisplayTypeConverterAutoRecordV2() {}

        public override List<string> ToXC4UserParameter()
        {
            if (UserParams == null)
                throw new ArgumentNullException("UserParams");

            // A null WizardData raises ArgumentOutOfRangeException here, not
            // ArgumentNullException, so callers that catch by type see a different exception.
            if (WizardData == null)
                throw new ArgumentOutOfRangeException("WizardData");

            if (WizardData.DisplayType == null)
                throw new ArgumentNullException("WizardData.DisplayType");

            if (WizardData.DisplayData == null)
                throw new ArgumentNullException("WizardData.DisplayData");

            SolarDisplayConfigurator.XCADisplayType displayType = WizardData.DisplayType;
            global::DALNOVAN.AppData.DisplayData displayData = WizardData.DisplayData;

            // The calculated DALNOVAN data as a string value
            List<XC4Parameter> xc4UserParameter = new List<XC4Parameter>();
            List<string> setData = new List<string>();

            // The V2 builder reads UserParams statically, so it is assigned before any line is
            // built.
            XC4UserParamBuilderV2.UserParams = UserParams;

            // Build all parameters of the user line settings
            for (int i = 0; i < displayType.Lines; i++)
            {
                // XCA meta data structure
                XCADispVar dispVar = displayType.GetVariable(i);

                // Build Info line
                string infoText = XCAVarTypeConverter.VarTypeToInfo(dispVar.VarType, -1);

                // Every line gets an info comment parameter before its value parameters, whatever
                // its source.
                XC4Parameter lineInfo = UserParams.GetDFieldParam(XC4UserParamHandlerV2.DFieldParams.Comment, i);
                lineInfo.Value = infoText;

                xc4UserParameter.Add(lineInfo);

                // User Data copy. This is our uploaded config
                int value = 0;
                // When the stored line value does not parse, value stays 0 and the line is still
                // written with 0.
                int.TryParse(displayData.Get(i), out value);

                // Build all parameters of the line + value categories
                if (dispVar.Source == (int)XCSelectBoxItem.value.val)
                {
                    // A fixed value line gets the raw string, not the parsed number, so
                    // non-numeric text is kept.
                    List<XC4Parameter> xcLin = ToFixValue(dispVar, i, displayData.Get(i));
                    xc4UserParameter.AddRange(xcLin);
                }
                else if (dispVar.Source == (int)XCSelectBoxItem.value.var)
                {
                    List<XC4Parameter> xcLin = ToVariableValue(dispVar, i, value);
                    xc4UserParameter.AddRange(xcLin);
                }
                else if (dispVar.Source == (int)XCSelectBoxItem.value.userVar)
                {
                    // User variable lines show variable 0 and add the parsed value as an S0 setup
                    // command in setData. That command comes before the parameter set commands
                    // added at the end.
                    List<XC4Parameter> xcLin = ToVariableValue(dispVar, i, 0);
                    xc4UserParameter.AddRange(xcLin);

                    // Set the Send command                    
                    XC4UserParamBuilder.SetS0Setup(0, value, setData);

                }
                else if (dispVar.Source == (int)XCSelectBoxItem.value.setUserVar)
                {
                    List<XC4Parameter> xcLin = ToVariableValue(dispVar, i, 0);
                    xc4UserParameter.AddRange(xcLin);

                    // Set variable to fixed value
                    xcLin = XC4UserParamBuilderV2.CalcFixSettings(0, 2, value, 1);
                    xc4UserParameter.AddRange(xcLin);
                }
                else
                {
                    // Any other source value stops the whole conversion, so no partial command
                    // list is returned.
                    throw new NotImplementedException("dispVar.Source");
                }
            }

            // Transfer all internal parameters into DALNOVAN Commands
            XC4ParamConverter.XC4ParamListToSetCmdList(xc4UserParameter.ToArray(), setData, XC4CpuCmdList.cmdSet);

            return setData;
        }
    }
}
