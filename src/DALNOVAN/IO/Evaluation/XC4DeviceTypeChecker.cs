/*
 * Maps an XC4DeviceType to the device ID string a device reports and tests reported IDs against
 * it. A checker is built either from a device type, whose ID then comes from GetDeviceId, or from
 * a raw ID string, which marks the type as Extern.
 */
using System;
using System.Linq;

namespace DALNOVAN.IO.Evaluation
{
    class XC4DeviceTypeChecker
    {
        /// <summary>
        /// The All type maps to "-1", but Check accepts any ID for it without comparing.
        /// </summary>
        public const string DeviceIdAll = "-1";

        public const string DeviceIdSolar_0 = "0";
        public const string DeviceIdXCA_0 = "1";

        public const string DeviceIdSolar_1 = "3";
        public const string DeviceIdXCA_1 = "4";

        public const string DeviceIdS0Gty = "GTY_S0";

        public const string DeviceIdDisp = "";

        public XC4DeviceType DeviceType { get; private set; }
        public string DeviceTypeID { get; private set; }
        public XC4DeviceTypeChecker(XC4DeviceType devType)
        {
            this.DeviceType = devType;
            // DeviceTypeID is set to "" first because the Extern case of GetDeviceId returns
            // DeviceTypeID. A checker built from XC4DeviceType.Extern therefore gets an empty ID,
            // not null.
            DeviceTypeID = "";
            DeviceTypeID = GetDeviceId();
        }

        public XC4DeviceTypeChecker(string deviceTypeID)
        {
            if (deviceTypeID == null)
            {
                throw new ArgumentNullException("deviceTypeID");
            }
            this.DeviceType = XC4DeviceType.Extern;
            this.DeviceTypeID = deviceTypeID;
        }

        public bool Check(string deviceId)
        {
            int i;
            // Numeric IDs are normalized through Int32, so "04" becomes "4" and matches XCA_1.
            // Other text is compared as is, ignoring case, so "gty_s0" matches S0_GTY.
            if (Int32.TryParse(deviceId, out i))
            {
                deviceId = i.ToString();
            }

            if (DeviceType == XC4DeviceType.All)
            {
                return true;
            }
            return (deviceId.ToLower() == this.DeviceTypeID.ToLower());
        }

        public string GetDeviceId()
        {
            switch (DeviceType)
            {
                case XC4DeviceType.Solar_0:
                    {
                        return DeviceIdSolar_0;
                    }
                case XC4DeviceType.Solar_1:
                    {
                        return DeviceIdSolar_1;
                    }
                case XC4DeviceType.XCA_0:
                    {
                        return DeviceIdXCA_0;
                    }
                case XC4DeviceType.XCA_1:
                    {
                        return DeviceIdXCA_1;
                    }
                
                case XC4DeviceType.All:
                    {
                        return DeviceIdAll;
                    }
                case XC4DeviceType.S0_GTY:
                    {
                        return DeviceIdS0Gty;
                    }
                case XC4DeviceType.Display:
                    {
                        return DeviceIdDisp;
                    }
                case XC4DeviceType.Extern:
                    {
                        return this.DeviceTypeID;
                    }
                // Any enum value without a case here throws.
                default:
                    {
                        throw new NotImplementedException("XC4DeviceType");
                    }
            }
        }
    }
}
