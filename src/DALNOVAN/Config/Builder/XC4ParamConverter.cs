/*
 * Converts "name=value" strings to XC4Parameter objects and expands parameter lists into formatted
 * command strings. Each expansion method first checks that the supplied XC4Command takes the
 * argument count it fills. It then reuses that one command object, overwriting its Args for every
 * parameter and appending the result of Format() to the caller's list.
 */
using System;
using System.Collections.Generic;
using DALNOVAN.CmdInterface;

namespace DALNOVAN.Config.Builder
{
    static class XC4ParamConverter
    {
        public static XC4Parameter StringToXC4Param(string param)
        {
            if (param == null)
            {
                throw new System.ArgumentNullException("param");
            }

            string name = "";
            string value = "";

            // Only the first '=' splits the string, so "a = b=c" gives name "a" and value "b=c";
            // input with no '=' yields an XC4Parameter whose name and value are both empty.
            int tokenPos = param.IndexOf('=');

            if (tokenPos >= 0)
            {
                name = param.Substring(0, tokenPos);
                name = name.Trim();

                value = param.Substring(tokenPos + 1, param.Length - (tokenPos + 1));
                value = value.Trim();
            }

            return new XC4Parameter(name, value);
        }

        public static void XC4ParamListToSetCmdList(XC4Parameter[] paramList, List<string> cmdList, XC4Command cmdSet)
        {
            if ((paramList == null) || (cmdList == null) || (cmdSet == null))
            {
                throw new System.ArgumentNullException();
            }

            // A set command must take exactly two arguments, name then value; any other count
            // throws before anything is added to cmdList.
            if (cmdSet.AllowedArgs != 2)
            {
                throw new System.ArgumentException("cmdSet");
            }

            foreach (XC4Parameter paramItem in paramList)
            {
                // The shared command's Args are replaced on each pass, so after the loop cmdSet
                // still holds the last parameter's arguments.
                cmdSet.Args = new string[] { paramItem.Name, paramItem.Value };
                cmdList.Add(cmdSet.Format());
            }
        }

        public static void XC4ParamListToGetCmdList(List<XC4Parameter> paramList, List<string> cmdList, XC4Command cmdGet)
        {
            if ((paramList == null) || (cmdList == null) || (cmdGet == null))
            {
                throw new System.ArgumentNullException();
            }

            // Get commands carry only the parameter name, so exactly one argument is required.
            if (cmdGet.AllowedArgs != 1)
            {
                throw new System.ArgumentException("cmdGet");
            }

            foreach (XC4Parameter paramItem in paramList)
            {
                cmdGet.Args = new string[] { paramItem.Name };
                cmdList.Add(cmdGet.Format());
            }
        }

        public static void XC4ParamListToSysCmdList(List<XC4Parameter> paramList, List<string> cmdList, XC4Command cmdSys)
        {
            if ( (paramList == null) || (cmdList == null) || (cmdSys == null) )
            {
                throw new System.ArgumentNullException();
            }

            if (cmdSys.AllowedArgs != 1)
            {
                throw new System.ArgumentException("cmdSys");
            }

            foreach (XC4Parameter paramItem in paramList)
            {
                string propName;

                //if the prop name starts with the cmd name
                //that prefix is removed
                if (paramItem.Name.IndexOf(cmdSys.Name, 0) == 0)
                {
                    // Strips the command-name prefix; for example, with command name "sys" the
                    // parameter "sysMode" becomes "Mode", and a name equal to the command name
                    // becomes an empty string.
                    propName = paramItem.Name.Substring(cmdSys.Name.Length, 
                                    paramItem.Name.Length - cmdSys.Name.Length);
                }
                else
                {
                    propName = paramItem.Name;
                }

                cmdSys.Args = new string[] { propName };
                cmdList.Add(cmdSys.Format());
            }
        }
    }
}
