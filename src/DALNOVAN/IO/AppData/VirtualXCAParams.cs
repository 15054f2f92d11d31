using DALNOVAN.AppData;
using SafetyDisplayConfigurator.Properties;

namespace DALNOVAN.IO.AppData
{
    /// <summary>
    /// Takes its preset parameter text from the program's resources.
    /// </summary>
    class VirtualXCAParams : VirtualDisplayParams
    {
        public VirtualXCAParams()
        {
            this.VirtualCpuUserParams = Resources.VirtualDispXCA_User;
            this.VirtualCpuAdminParams = Resources.VirtualDispXCA_Sys;
            this.VirtualEthUserParams = Resources.VirtualDispDALNOVAN_Eth;
        }
    }
}
