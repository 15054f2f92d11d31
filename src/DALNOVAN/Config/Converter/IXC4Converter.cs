using System.Collections.Generic;

namespace DALNOVAN.Config.Converter
{
    /// <summary>
    /// A converter that turns the wizard's input into DALNOVAN user parameter set commands.
    /// </summary>
    internal interface IXC4Converter
    {
        List<string> ToXC4UserParameter();
    }
}
