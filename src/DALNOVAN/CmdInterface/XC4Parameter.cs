namespace DALNOVAN.CmdInterface
{
  /// <summary>
  /// A named configuration value; the name is fixed at construction, while the value can be
  /// changed.
  /// </summary>
  public class XC4Parameter
  {
    private string _name;
    
    /// <summary>
    /// Name des Parameters
    /// </summary>
    public string Name
    {
      get
      {
        return _name;
      }
    }

    /// <summary>
    /// Wert des Parameters (z.B. Wert des Sensorparameters)
    /// </summary>
    public virtual string Value
    {
      get;
      set;
    }

    public XC4Parameter(string name, string value)
    {
      _name = name;
      Value = value;
    }
  }

  public class XC4ReadParam : XC4Parameter
  {
    private string _readCmd;

    /// <summary>
    /// Kommando zur Abfrage des Wertes
    /// </summary>
    public string ReadCmd
    {
      get
      {
        return _readCmd;
      }
    }

    /// <summary>
    /// Adds the command used to fetch the value from the device.
    /// </summary>
    public XC4ReadParam(string readCmd, string name, string value)
      : base(name, value)
    {
      _readCmd = readCmd;
    }
  }
}
