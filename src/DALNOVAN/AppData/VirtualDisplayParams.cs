using System;
using System.Linq;

using DALNOVAN.CmdInterface;
using DALNOVAN.Calc;

namespace DALNOVAN.AppData
{
  /// <summary>
  /// Base class for the generator of  simulation display's parameters
  /// </summary>
  abstract class VirtualDisplayParams
  {
    #region public field

    /// <summary>
    /// DALNOVAN parameters none admin level (DALNOVAN cpu parameters for user mode) 
    /// </summary>
    public XC4ParamHandler CpuUserParams { get; set; }

    /// <summary>
    /// DALNOVAN parameters admin level (DALNOVAN cpu parameters for admin mode)
    /// </summary>
    public XC4ParamHandler CpuAdminParams { get; set; }

    /// <summary>
    /// DALNOVAN parameters none admin level (DALNOVAN eth parameters for user mode)
    /// </summary>
    public XC4ParamHandler EthUserParams { get; set; }

    /// <summary>
    ///  Virtual parameters for CPU in user mode, they are defined as the part of config text to set
    /// </summary>
    public String VirtualCpuUserParams { get; protected set; }

    /// <summary>
    ///  Virtual parameters for CPU in admin mode, they are defined as the part of config text to set
    /// </summary>
    public String VirtualCpuAdminParams { get; protected set; }

    /// <summary>
    ///  Virtual parameters for ETH in user mode, they are defined as the part of config text to set
    /// </summary>
    public String VirtualEthUserParams { get; protected set; }
    #endregion

    /// <summary>
    /// Retrive the cpu user parameters from virtual parameter string text
    /// </summary>
    public void GetCpuUserParams()
    {
      if(VirtualCpuUserParams == null)
        throw new InvalidOperationException("VirtualCpuUserParams == null");
      if(CpuUserParams == null)
        throw new InvalidCastException("CpuUserParams == null");

      GetVirtualParams(VirtualCpuUserParams, CpuUserParams);
    }

    /// <summary>
    /// Retrive the cpu admin parameters from virtual parameter string text
    /// </summary>
    public void GetCpuAdminParams()
    {
      if (VirtualCpuAdminParams == null)
        throw new InvalidOperationException("VirtualCpuAdminParams == null");
      if (CpuAdminParams == null)
        throw new InvalidOperationException("CpuAdminParams == null");

      GetVirtualParams(VirtualCpuAdminParams, CpuAdminParams);
    }

    /// <summary>
    /// Retrive the eth user parameters from virtual parameter string text
    /// </summary>
    public void GetEthUserParams()
    {
      if (VirtualEthUserParams == null)
        throw new InvalidOperationException("VirtualEthUserParams == null");
      if (EthUserParams == null)
        throw new InvalidCastException("EthUserParams == null");

      GetVirtualParams(VirtualEthUserParams, EthUserParams);
    }

    #region private method
    /// <summary>
    /// Each non-empty line must be "name value" separated by spaces. Tokens after the second are
    /// ignored, and a line with fewer than two tokens throws IndexOutOfRangeException.
    /// </summary>
    private void GetVirtualParams(String virtualParams, XC4ParamHandler paramHandler)
    {
      String[]lines = virtualParams.Split(new char[]{'\r', '\n'}, StringSplitOptions.RemoveEmptyEntries);
      foreach (String line in lines)
      {
        String[] attr = line.Split(new Char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        // The handler's value is overwritten, so a name given twice keeps its last value.
        paramHandler.GetParamByName(attr[0]).Value = attr[1];
      }
    }
    #endregion
  }
}
