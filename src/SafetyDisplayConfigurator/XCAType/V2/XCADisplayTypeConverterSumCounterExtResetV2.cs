/*
 * Converts the wizard's display lines into CPU command lines for the extended double-count model,
 * which accepts only fixed-value lines and lines on input source 2. Each line's variable type goes
 * to its Comment parameter. Fixed lines get text or date settings from the base class; source 2
 * lines get a zero D-field offset plus two S0 setup lines. The parameters are packed as set
 * commands into the list holding the S0 lines, which is returned.
 */
using System;
using System.Collections.Generic;
using DALNOVAN.AppData;
using DALNOVAN.CmdInterface;
using DALNOVAN.CmdInterface.CPU;
using DALNOVAN.Config.Builder;
using SafetyDisplayConfigurator.ConfigBuilder.CPU;
using SolarDisplayConfigurator;

namespace SafetyDisplayConfigurator.XCAType.V2
{


    /// <summary>
    /// ２重積算（機能拡張）モデル
    /// </summary>
    class XCADisplayTypeConverterSumCounterExtResetV2 : XCADisplayTypeConverterBaseV2
    {

        public XCADisplayTypeConverterSumCounterExtResetV2()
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

            // xc4pvm-user.prmの位置(C-res)
            List<XC4Parameter> aFieldParamList = new List<XC4Parameter>();

            // xc4pvm-user.atsの位置
            List<String> atsFileContent = new List<String>();

            // Set before the loop, so the builder class holds this converter's handler when
            // ToFixValue and ToVariableValue call its static DFieldSettings.
            XC4UserParamBuilderV2.UserParams = UserParams;
            // DType
            for (int i = 0; i < xcaDisp.Lines; i++)
            {
                XCADispVar xcaDispVar = xcaDisp.GetVariable(i);
                // C-res : Comment
                string varTypeString = SafetyDisplayConfigurator.ConfigBuilder.CPU.XCAVarTypeConverter.VarTypeToInfo(
                   xcaDispVar.VarType, -1);
                XC4Parameter param = UserParams.GetDFieldParam(XC4UserParamHandlerV2.DFieldParams.Comment, i);
                param.Value = varTypeString;
                aFieldParamList.Add(param);

                // C-res : A-Field
                int countNumber;
                // Empty or non-integer input gives 0, e.g. "3,5" counts as 0.
                if (int.TryParse(values.Get(i), out countNumber) == false)
                {
                    countNumber = 0;
                }

                // ToFixValue gets the raw text, so a date such as "01.02.17" is still used even
                // though countNumber came out as 0.
                if (xcaDispVar.Source == XCACpuParamsDef.CHANNEL_FIX_VALUE)
                {
                    List<global::DALNOVAN.CmdInterface.XC4Parameter> fixValueParamList = ToFixValue(xcaDispVar, i, values.Get(i));
                    aFieldParamList.AddRange(fixValueParamList);
                }
                else if (xcaDispVar.Source == 2)
                {
                    // The D-field offset stays 0 here. The entered count goes to S0 setup index 0,
                    // and index 1 is written as 0, so each source 2 line adds two ats lines in
                    // that order.
                    List<XC4Parameter> variableValueParamList = ToVariableValue(xcaDispVar, i, 0);
                    aFieldParamList.AddRange(variableValueParamList);

                    // atsファイルへの反映（カウンタカード側のオフセット）値
                    global::DALNOVAN.Config.Builder.XC4UserParamBuilder.SetS0Setup(0, countNumber, atsFileContent);

                    // atsファイルへの反映（CPU側のオフセット）値
                    global::DALNOVAN.Config.Builder.XC4UserParamBuilder.SetS0Setup(1, 0, atsFileContent);
                }
                else
                {
                    // Every other source, including 0, aborts the whole conversion.
                    throw new NotSupportedException("dispVar.Source");
                }
            }

            //  Packing
            XC4ParamConverter.XC4ParamListToSetCmdList(aFieldParamList.ToArray(), atsFileContent, XC4CpuCmdList.cmdSet);
            return atsFileContent;
        }
    }
}
