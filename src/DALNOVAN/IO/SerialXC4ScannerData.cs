/*
 * Read-only record of one device found by the serial scan, holding its port, baud rate, version
 * text, ambient flag and ID. A subclass inside the scanner fills the protected fields, and the
 * strings start empty.
 */
namespace DALNOVAN.IO
{
  abstract class SerialXC4ScannerData
  {
    protected string _comPort = "";

    protected int _baudRate;

    protected string _version = "";

    protected bool _ambientEnabled;

    protected string _deviceId = "";

    public string ComPort
    {
      get
      {
        return _comPort;
      }
    }

    public string Version
    {
      get
      {
        return _version;
      }
    }

    public int Baudrate
    {
      get
      {
        return _baudRate;
      }
    }

    public bool AmbientEnabled
    {
      get
      {
        return _ambientEnabled;
      }
    }

    public string DeviceId
    {
      get
      {
        return _deviceId;
      }
    }

    protected SerialXC4ScannerData()
    {
    }
  }
}
