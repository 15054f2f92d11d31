/*
 * Turns the wizard's per-line display settings into command lines for the CPU, for a model whose
 * lines can be fixed values, plain variables or counters. ToXC4UserParameter walks the display
 * lines in order and writes each line's variable type as its Comment parameter. It then picks a
 * D-field builder in the base class by the line's Source. Parameters collect in one list and S0
 * setup lines in a second list. At the end the parameters are packed as set commands into that
 * second list, which is returned.
 */
using System;
using System.Collections.Generic;
using DALNOVAN.AppData;
using DALNOVAN.CmdInterface;
using DALNOVAN.CmdInterface.CPU;
using DALNOVAN.Calc;
using DALNOVAN.Config.Builder;
using SafetyDisplayConfigurator.ConfigBuilder.CPU;
using SolarDisplayConfigurator;


namespace SafetyDisplayConfigurator.XCAType.V1
{
    /// <summary>
    /// 自動積算モデル
    /// </summary>
    class XCADisplayTypeConverterAutoRecordV1 : XCADisplayTypeConverterBaseV1
    {

        public XCADisplayTypeConverterAutoRecordV1()
        {
        }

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
            XCADisplayType xcaDisp = WizardData.DisplayType;
            DisplayData values = WizardData.DisplayData;

            List<XC4Parameter> aFieldParamList = new List<XC4Parameter>();
            List<String> atsFileContent = new List<String>();

            // The builder class keeps the handler in a static property, so it is set before the
            // loop: ToFixValue, ToVariableValue and CalcFixSettings below all make static calls on
            // that class.
            XC4UserParamBuilderV1.UserParams = UserParams;
            for (int i = 0; i < xcaDisp.Lines; i++)
            {
                XCADispVar xcaDispVar = xcaDisp.GetVariable(i);
                string varTypeString = SafetyDisplayConfigurator.ConfigBuilder.CPU.XCAVarTypeConverter.VarTypeToInfo(
                   xcaDispVar.VarType,-1);
                
                XC4Parameter param = UserParams.GetDFieldParam(XC4UserParamHandlerV1.DFieldParams.Comment, i);
                // GetLineVarType in the base class reads this same Comment parameter back through
                // InfoToVarType, so the text written here is how the line's type is recovered
                // later.
                param.Value = varTypeString;
                aFieldParamList.Add(param);

                int countNumber;
                // A value that is empty or not a whole number counts as 0, e.g. "12a" gives 0. The
                // raw text, not countNumber, is what ToFixValue receives.
                if (int.TryParse(values.Get(i), out countNumber) == false)
                {
                    countNumber = 0;
                }

                if (xcaDispVar.Source == -1)
                {
                    // ToFixValue emits parameters only when Source also equals CHANNEL_FIX_VALUE;
                    // otherwise its list is empty and the line keeps just its Comment parameter.
                    List<global::DALNOVAN.CmdInterface.XC4Parameter> fixValueParamList = ToFixValue(xcaDispVar, i, values.Get(i));
                    aFieldParamList.AddRange(fixValueParamList);
                }
                else if (xcaDispVar.Source == 0)
                {
                    // Source 0 puts the entered count straight into the line's D-field offset.
                    List<XC4Parameter> variableValueParamList = ToVariableValue(xcaDispVar, i, countNumber);
                    aFieldParamList.AddRange(variableValueParamList);
                }
                else if (xcaDispVar.Source == 1)
                {
                    // For Source 1 the D-field offset stays 0, and the count goes into the S0
                    // setup at index 0 in the ats lines instead.
                    List<XC4Parameter> variableValueParamList = ToVariableValue(xcaDispVar, i, 0);
                    aFieldParamList.AddRange(variableValueParamList);

                    //  atsファイルへの反映（CPU側のオフセット）値
                    global::DALNOVAN.Config.Builder.XC4UserParamBuilder.SetS0Setup( 0 , countNumber, atsFileContent);
                }
                else if (xcaDispVar.Source == 3 )
                {
                    // Source 3 also leaves the D-field offset at 0 and passes the count to
                    // CalcFixSettings, whose parameters join the same list.
                    List<XC4Parameter> variableValueParamList = ToVariableValue(xcaDispVar, i, 0);
                    aFieldParamList.AddRange(variableValueParamList);


                    // S0 S0-204[0]
                    variableValueParamList = XC4UserParamBuilderV1.CalcFixSettings(0, 2 , countNumber, 1);
                    aFieldParamList.AddRange(variableValueParamList);
                }
                else
                {
                    // Any other Source aborts the whole conversion, not only this line, and no
                    // lines are returned.
                    throw new NotSupportedException("dispVar.Source");
                }
            }

            //  Packing
            XC4ParamConverter.XC4ParamListToSetCmdList(aFieldParamList.ToArray(), atsFileContent, XC4CpuCmdList.cmdSet);
            return atsFileContent;
        }
    }
}
