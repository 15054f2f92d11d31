/*
 * Converts the wizard's display lines into CPU command lines for the double-count model. A line
 * can be a fixed value, a variable with its own offset, or one of two counters. Each line's
 * variable type goes to its Comment parameter, and Source picks the base-class D-field builder;
 * counter lines also add an S0 setup line. The parameters are packed as set commands into the same
 * list as the S0 lines, which is returned.
 */
using System;
using System.Collections.Generic;
using DALNOVAN.AppData;
using DALNOVAN.CmdInterface;
using DALNOVAN.CmdInterface.CPU;
using DALNOVAN.Config.Builder;
using SafetyDisplayConfigurator.ConfigBuilder.CPU;
using SolarDisplayConfigurator;


namespace SafetyDisplayConfigurator.XCAType.V1
{
    /// <summary>
    /// 2重積算モデル
    /// </summary>
    class XCADisplayTypeConverterV1 : XCADisplayTypeConverterBaseV1
    {
        public XCADisplayTypeConverterV1()
            : base()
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

            // Set before the loop, so the builder class already holds this converter's handler
            // when ToFixValue and ToVariableValue call its static DFieldSettings.
            XC4UserParamBuilderV1.UserParams =  UserParams;
            for(int i=0; i<xcaDisp.Lines; i++ )
            {
                XCADispVar xcaDispVar = xcaDisp.GetVariable(i);
                string varTypeString = SafetyDisplayConfigurator.ConfigBuilder.CPU.XCAVarTypeConverter.VarTypeToInfo(
                   xcaDispVar.VarType , -1);

                XC4Parameter param = UserParams.GetDFieldParam(XC4UserParamHandlerV1.DFieldParams.Comment, i);
                param.Value = varTypeString;
                aFieldParamList.Add(param);

                int countNumber;
                // Empty or non-integer input gives 0: "" and "7.5" both count as 0.
                if(int.TryParse(values.Get(i), out countNumber) == false )
                {
                    countNumber = 0;
                }
                // A Source not handled below adds nothing beyond the Comment parameter. No
                // exception is raised here, unlike in the auto-record and extended-reset models.
                if (xcaDispVar.Source == XCACpuParamsDef.CHANNEL_FIX_VALUE)
                {
                    List<global::DALNOVAN.CmdInterface.XC4Parameter> fixValueParamList = ToFixValue(xcaDispVar, i,  values.Get(i));
                    aFieldParamList.AddRange(fixValueParamList);
                }
                else if(xcaDispVar.Source == 0)
                {
                    // Source 0 uses the entered count directly as the line's D-field offset.
                    List<XC4Parameter> variableValueParamList = ToVariableValue(xcaDispVar, i, countNumber);
                    aFieldParamList.AddRange(variableValueParamList);
                }
                else if (xcaDispVar.Source == 1 ||
                    xcaDispVar.Source == 2 )
                {
                    // Sources 1 and 2 keep the D-field offset at 0. The count instead goes to the
                    // S0 setup of the counter that CounterIndex picks for the source.
                    List<XC4Parameter> variableValueParamList = ToVariableValue(xcaDispVar, i, 0);
                    aFieldParamList.AddRange(variableValueParamList);

                    //  atsファイルへの反映（CPU側のオフセット）値
                    global::DALNOVAN.Config.Builder.XC4UserParamBuilder.SetS0Setup(
                        XCACpuParamsDef.CounterIndex(xcaDispVar.Source) , countNumber, atsFileContent);
                }
            }

            //  Packing
            XC4ParamConverter.XC4ParamListToSetCmdList(aFieldParamList.ToArray(), atsFileContent, XC4CpuCmdList.cmdSet);
            return atsFileContent;
        }
    }
}
