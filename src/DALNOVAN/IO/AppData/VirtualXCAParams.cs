using SafetyDisplayConfigurator;

namespace DALNOVAN.IO.AppData
{
    /// <summary>
    /// Takes its preset parameter text from XCAOptionHandler.
    /// </summary>
    class VirtualXCAParams : VirtualDisplayParams
    {
        public VirtualXCAParams()
        {
            this.VirtualCpuUserParams = XCAOptionHandler.VirtualCpuUserParams;
            this.VirtualCpuAdminParams = XCAOptionHandler.VirtualCpuAdminParams;
            this.VirtualEthUserParams = XCAOptionHandler.VirtualEthUserParams;
        }
    }
}
