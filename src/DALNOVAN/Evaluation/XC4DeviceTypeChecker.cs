using System;

namespace DALNOVAN.Evaluation
    {
    // Class which checks for a valid device type. Needed because a display can report additional to its 
    // type number an empty string" which other devices must handle too.
    // Additional the types for Solar and XCA as reported are contradictorary, although it is the same 
    // base device inside. That is why the class handles this case for different firmware versions. 
    internal class XC4DeviceTypeChecker
        {
        public const string DeviceIdAll         = "-1";
        public const string DeviceIdSolar_0     = "0";
        public const string DeviceIdXCA_0       = "1";
        public const string DeviceIdSolar_1     = "3";
        public const string DeviceIdXCA_1       = "4";
        public const string DeviceIdS0Gty       = "GTY_S0";
        public const string DeviceIdDisp        = "";

        public XC4DeviceType DeviceType     { get; private set; }
        public string        DeviceTypeID   { get; private set; }

        public XC4DeviceTypeChecker (XC4DeviceType devType)
            {
            DeviceType      = devType;
            DeviceTypeID    = "";
            // DeviceTypeID is set to empty first, because GetDeviceId returns it for an Extern
            // device type.
            DeviceTypeID    = GetDeviceId ();
            }

        // Needed to check a device against a device id from a reference file.
        public XC4DeviceTypeChecker (string deviceTypeID)
            {
            if (deviceTypeID == null)
                throw new ArgumentNullException ("deviceTypeID");
            
            DeviceType      = XC4DeviceType.Extern;
            DeviceTypeID    = deviceTypeID;
            }

        public bool Check (string deviceId)
            {
            int val;
            if (int.TryParse (deviceId, out val))
            	{
                // Numeric ids are normalised, so "03" matches "3". Non-numeric ids, such as
                // "GTY_S0", are kept as they are and compared without case. A null deviceId
                // throws.
                deviceId = val.ToString ();
            	}
            // The id "-1" accepts every device.
            if (DeviceTypeID == DeviceIdAll)
                return true;
            else
                return deviceId.ToLower() == DeviceTypeID.ToLower();
            }

        public string GetDeviceId ()
            {
            switch (DeviceType)
                {
                case XC4DeviceType.Solar_0:     return DeviceIdSolar_0;
                case XC4DeviceType.Solar_1:     return DeviceIdSolar_1;
                case XC4DeviceType.XCA_0:       return DeviceIdXCA_0;
                case XC4DeviceType.XCA_1:       return DeviceIdXCA_1;
                case XC4DeviceType.All:         return DeviceIdAll;
                case XC4DeviceType.S0_GTY:      return DeviceIdS0Gty;
                case XC4DeviceType.Display:     return DeviceIdDisp;
                case XC4DeviceType.Extern:      return DeviceTypeID;

                default:
                    throw new NotImplementedException ("XC4DeviceType");
                }
            }
        }
    }
