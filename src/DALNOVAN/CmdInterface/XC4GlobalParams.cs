/*
 * Selects and caches the parameter set for a data logger version. GetGlobalParams returns one of
 * two process-wide instances, chosen by checking the version against "2.04", so all callers on the
 * same branch share one object and its state. Each instance builds its user, admin and Ethernet
 * handlers lazily on first access with fixed sizes. It also hands out E-field indices through a
 * counter that every read of NextEfieldIndex advances.
 */
using System;
using DALNOVAN.CmdInterface.ETH;
using DALNOVAN.CmdInterface.CPU;
using DALNOVAN.Evaluation;

namespace DALNOVAN.CmdInterface
{
  /// <summary>
  /// Inhaber aller Versionsabhängigen Parameter
  /// </summary>
  public abstract class XC4GlobalParams
  {
    private static XC4GlobalParamsV1 _globalParamsV1;
    private static XC4GlobalParamsV2 _globalParamsV2;
    /// <summary>
    /// Starts one below zero because NextEfieldIndex increments before comparing, so the first read
    /// after construction or ResetEfieldIndex yields 0.
    /// </summary>
    private int _efieldIndex = -1;
    private EthModuleParamHandler _ethModuleParams;

    public XC4GlobalParams()
    {
    }

    /// <summary>
    /// Eth Parameterhandler für Eth-Modul
    /// </summary>
    public virtual EthModuleParamHandler EthModuleParamHandler
    {
      get
      {
        if (_ethModuleParams == null)
        {
          // Built once per instance from EthDataSourceCount as it is at that moment; later changes
          // do not resize it. The extra one means EthDataSourceCount 0 still registers source 0,
          // and 3 registers sources 0 to 3.
          _ethModuleParams = new EthModuleParamHandler(EthModuleParamHandler.EthDataSourceCount + 1, EthModuleParamHandler.EthFieldsCount);
        }
        return _ethModuleParams;
      }
    }

    /// <summary>
    /// Nächster freier Index für Calculation
    /// </summary>
    public virtual int NextEfieldIndex
    {
      get
      {
        // Reading has a side effect: with EFields 3, successive reads give 0, 1, 2, then -1 on
        // every later read until ResetEfieldIndex or SetEfieldIndex moves the counter back.
        _efieldIndex++;
        if (_efieldIndex < EFields)
        {
          return _efieldIndex;
        }
        else
        {
          return -1;
        }
      }
    }

    /// <summary>
    /// User Parameterhandler
    /// </summary>
    public abstract XC4ParamHandler UserParamHandler
    {
      get;
    }

    /// <summary>
    /// Admin Parameterhandler
    /// </summary>
    public abstract XC4ParamHandler AdminParamHandler
    {
      get;
    }
    /// <summary>
    /// Anzahl der E-Felder im Datenlogger
    /// </summary>
    protected abstract int EFields
    {
      get;
    }

    public virtual void ResetEfieldIndex()
    {
      _efieldIndex = -1;
    }

    public virtual void SetEfieldIndex(int index)
    {
      // The next NextEfieldIndex read then returns index + 1 if that is below EFields, otherwise
      // -1.
      _efieldIndex = index;
    }

    /// <summary>
    /// Globale Parameter abfragen
    /// </summary>
    /// <param name="version">Datenloggerversion</param>
    /// <returns>Versionsspezifische globale Parameter</returns>
    public static XC4GlobalParams GetGlobalParams(string version)
    {    
      XC4VersionChecker versionChecker = new XC4VersionChecker(".");
      // The outcome of Check picks the branch; the instance created first for that branch is
      // returned on every later call, so version strings that land on the same branch share it.
      if (versionChecker.Check(version, "2.04"))
      {
        if (_globalParamsV2 == null)
          _globalParamsV2 = new XC4GlobalParamsV2();
        return _globalParamsV2;
      }
      else
      {
        if (_globalParamsV1 == null)
          _globalParamsV1 = new XC4GlobalParamsV1();
        return _globalParamsV1;
      }
    }
  }

  /// <summary>
  /// Globale Parameter Version 1
  /// Version bis 2.04
  /// Rückwärtskompatibel zu V1.47 und früher
  /// </summary>
  class XC4GlobalParamsV1 : XC4GlobalParams
  {
    private XC4UserParamHandlerV1 _userParams;
    private XC4AdminParamHandlerV1 _adminParams;

    public XC4GlobalParamsV1()
    {
    }
    /// <summary>
    /// User Parameterhandler
    /// </summary>
    public override XC4ParamHandler UserParamHandler
    {
      get
      {
        if (_userParams == null)
        {
          _userParams = new XC4UserParamHandlerV1(10
                                                  , 12
                                                  , 3
                                                  , 2
                                                  , 4);
        }
        return _userParams;
      }
    }

    /// <summary>
    /// Admin Parameterhandler
    /// </summary>
    public override XC4ParamHandler AdminParamHandler
    {
      get
      {
        if (_adminParams == null)
        {
          _adminParams = new XC4AdminParamHandlerV1(32
                                                  , 10);
        }
        return _adminParams;
      }
    }
    /// <summary>
    /// Anzahl der E-Felder im Datenlogger
    /// </summary>
    protected override int EFields
    {
      get
      {
        // UserParamHandler here always holds an XC4UserParamHandlerV1, so the as-cast yields it;
        // reading EFields also creates that handler if it does not exist yet.
        return (UserParamHandler as XC4UserParamHandlerV1).EFields;
      }
    }
  }

  /// <summary>
  /// Globale Parameter Version 2
  /// Version ab 2.04
  /// </summary>
  class XC4GlobalParamsV2 : XC4GlobalParams
  {
    private XC4UserParamHandlerV2 _userParams;
    private XC4AdminParamHandlerV2 _adminParams;

    public XC4GlobalParamsV2()
    {
    }
    /// <summary>
    /// User Parameterhandler
    /// </summary>
    public override XC4ParamHandler UserParamHandler
    {
      get
      {
        if (_userParams == null)
        {
          _userParams = new XC4UserParamHandlerV2(10
                                                  , 12
                                                  , 3
                                                  , 3
                                                  , 2
                                                  , 4);
        }
        return _userParams;
      }
    }

    /// <summary>
    /// Admin Parameterhandler
    /// </summary>
    public override XC4ParamHandler AdminParamHandler
    {
      get
      {
        if (_adminParams == null)
        {
          _adminParams = new XC4AdminParamHandlerV2(40
                                                  , 10);
        }
        return _adminParams;
      }
    }
    /// <summary>
    /// Anzahl der E-Felder im Datenlogger
    /// </summary>
    protected override int EFields
    {
      get
      {
        // Same pattern as in V1, reading EFields from the V2 user handler and creating it on first
        // access.
        return (UserParamHandler as XC4UserParamHandlerV2).EFields;
      }
    }
  }
}
