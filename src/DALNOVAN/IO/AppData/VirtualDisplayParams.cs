/*
 * Fills parameter handlers from preset text instead of reading a device. Subclasses assign the
 * three Virtual* strings through their protected setters. A caller assigns the matching handler
 * property and then calls the Get* method, which copies every name/value line of the text into
 * that handler's parameters.
 */
using System;
using DALNOVAN.CmdInterface;

namespace DALNOVAN.IO.AppData
{
    internal abstract class VirtualDisplayParams
    {
        public XC4ParamHandler CpuUserParams { get; set; }
        public XC4ParamHandler CpuAdminParams { get; set; }
        public XC4ParamHandler EthUserParams { get; set; }

        public string VirtualCpuUserParams { get; protected set; }
        public string VirtualCpuAdminParams { get; protected set; }
        public string VirtualEthUserParams { get; protected set; }

        public VirtualDisplayParams ()
	{
	}

        /// <summary>
        /// Each Get* method requires both the preset text and its handler to be set; if either is
        /// missing it throws before any parameter changes.
        /// </summary>
        public void GetCpuUserParams()
        {
            if (VirtualCpuUserParams == null)
            {
                throw new InvalidOperationException("VirtualCpuUserParams == null");
            }
            if (CpuUserParams == null)
            {
                throw new InvalidCastException("CpuUserParams == null");
            }

            GetVirtualParams(VirtualCpuUserParams, CpuUserParams);
        }

        public void GetCpuAdminParams()
        {
            if (VirtualCpuAdminParams == null)
            {
                throw new InvalidOperationException("VirtualCpuAdminParams == null");
            }
            if (CpuAdminParams == null)
            {
                throw new InvalidOperationException("CpuAdminParams == null");
            }

            GetVirtualParams(VirtualCpuAdminParams, CpuAdminParams);
        }

        public void GetEthUserParams()
        {
            if (VirtualEthUserParams == null)
            {
                throw new InvalidOperationException("VirtualEthUserParams == null");
            }
            if (EthUserParams == null)
            {
                throw new InvalidCastException("EthUserParams == null");
            }

            GetVirtualParams(VirtualEthUserParams, EthUserParams);
        }
        
        /// <summary>
        /// Splits the text on CR and LF, dropping empty lines, then splits each line on spaces. The
        /// first word names the parameter looked up in the handler and the second becomes its
        /// value, so "A 12" sets parameter A to "12". Further words on a line are ignored, and each
        /// line needs at least two words.
        /// </summary>
        private void GetVirtualParams(string virtualParams, XC4ParamHandler paramHandler)
        {
            string[] vParams = virtualParams.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string vParam in vParams)
            {
                string[] param = vParam.Split(new char[] { ' ' } , StringSplitOptions.RemoveEmptyEntries);
                paramHandler.GetParamByName(param[0]).Value = param[1];
            }
        }
    }
}
