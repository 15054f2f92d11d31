/*
 * Converts the wizard's display type and display data into CPU command strings. ToXC4UserParameter
 * checks its inputs, then handles each display line: it adds a comment parameter plus either
 * fixed-value or variable-value parameters. Lines with source 2 also emit S0 setup commands. The
 * set commands for all collected parameters are appended after those S0 commands.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DALNOVAN.CmdInterface;
using DALNOVAN.CmdInterface.ETH;
using DALNOVAN.Config.Builder;
using SafetyDisplayConfigurator.ConfigBuilder;
using SafetyDisplayConfigurator.ConfigBuilder.CPU;
using SafetyDisplayConfigurator.ConfigBuilder.ETH;
using SolarDisplayConfigurator;
using DALNOVAN.AppData;
using DALNOVAN.CmdInterface.CPU;

namespace SafetyDisplayConfigurator.XCAType.V1
{
    class XCADisplayTypeConverterSumCounterExtResetV1 :
            XCADisplayTypeConverterBaseV1
    {
        public XCADisplayTypeConverterSumCounterExtResetV1()
        {

        }

        public override List<string> ToXC4UserParameter()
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

            List<XC4Parameter> userParams = new List<XC4Parameter>();
            List<string> commandList = new List<string>();

            // Assigns the handler to a static member before the loop, so this state is shared by
            // every user of XC4UserParamBuilderV1.
            XC4UserParamBuilderV1.UserParams = UserParams;
            for (int i = 0; i < type.Lines; i++)
            {

                XCADispVar var = type.GetVariable(i);
                // Each line's comment comes from its variable type, with -1 passed as the second
                // argument.
                string dComment = XCAVarTypeConverter.VarTypeToInfo(var.VarType, -1);
                XC4Parameter param = UserParams.GetDFieldParam(XC4UserParamHandlerV1.DFieldParams.Comment, i);
                param.Value = dComment;
                userParams.Add(param);

                int number = 0;
                // If data.Get(i) is not an integer, number stays 0. number is only used in the
                // source 2 branch.
                int.TryParse(data.Get(i), out number);
                if (var.Source == XCACpuParamsDef.CHANNEL_FIX_VALUE)
                {
                    List<XC4Parameter> p = ToFixValue(var, i, data.Get(i));
                    userParams.AddRange(p);
                }
                else if (var.Source == 2)
                {
                    List<XC4Parameter> p = ToVariableValue(var, i, 0);
                    userParams.AddRange(p);
                    // Each source 2 line adds two S0 setup commands: index 0 with the line's
                    // number, then index 1 with 0. These come before all set commands in the
                    // result.
                    XC4UserParamBuilder.SetS0Setup(0, number, commandList);
                    XC4UserParamBuilder.SetS0Setup(1, 0, commandList);
                }
                else
                {
                    // A source other than the fixed-value channel or 2 aborts the whole
                    // conversion, and no commands are returned.
                    throw new NotImplementedException("dispVar.Source");
                }
            }


            // Every parameter gathered across all lines is converted in one pass with the CPU
            // cmdSet template.
            XC4ParamConverter.XC4ParamListToSetCmdList(userParams.ToArray(),
                commandList, XC4CpuCmdList.cmdSet);
            return commandList;
        }
    }
}
