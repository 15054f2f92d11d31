/*
 * Models a display's relay outputs as a bit array with eight bits per digit, plus a parallel list
 * that holds one device type for each relay bit. Setting Digits rebuilds both and discards every
 * earlier state and type. Until Digits is set, both fields are null, so Digits must be assigned
 * before any other member is used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelmeto.SXTools;

namespace DALNOVAN.Config.Converter
{

    public class RelayDevice : SysNumDispConfig
    {
        BitArray _relayState = null;
        List<RelayDeviceType> _deviceType = null;

        public RelayDevice()
        {
        }

        public override int Digits
        {
            get
            {
                return base.Digits;
            }
            set
            {
                base.Digits = value;
                // Example: Digits 2 gives 16 relay bits and 16 device type entries, each starting
                // as None.
                _relayState = new BitArray(Digits * 8); // 8 possible relays in one byte.
                _deviceType = new List<RelayDeviceType>();
                for(int i=0; i<_relayState.NumBits; i++)
                {
                    _deviceType.Add(RelayDeviceType.None);
                }
            }
        }

        /// <summary>
        /// Counts relay bits, not digits, and needs Digits to be set first.
        /// </summary>
        public int MaxDevices { get { return _relayState.NumBits; } }

        public void SetRelayState(int index, bool state)
        {
            _relayState[index] = state;
        }

        public void SetRelay(int digit, byte state)
        {
            _relayState.SetByte(digit, state);
        }

        public bool GetRelayState(int index)
        {
            return _relayState[index];
        }

        public byte[] GetRelayState()
        {
            return _relayState.ByteArray;
        }

        public void SetDeviceType(int index, RelayDeviceType deviceType)
        {
            if (index > _deviceType.Count || index < 0)
                throw new ArgumentOutOfRangeException("index");
            else
                _deviceType[index] = deviceType;
        }

        public RelayDeviceType GetDeviceType(int index)
        {
            if (index > _deviceType.Count || index < 0)
                throw new ArgumentOutOfRangeException("index");
            else
                return _deviceType[index];
        }

        public RelayDeviceType[] GetDeviceType()
        {
            return _deviceType.ToArray();
        }

        /// <summary>
        /// An integer with no matching RelayDeviceType member maps to None rather than yielding an
        /// undefined enum value.
        /// </summary>
        public static RelayDeviceType ToRelayDeviceType(int i)
        {
            // convert from byte:
            RelayDeviceType t = (RelayDeviceType) Enum.ToObject(typeof(RelayDeviceType), i);
            if(!Enum.IsDefined(typeof(RelayDeviceType), t))
                t = RelayDeviceType.None;
            return t;
        }
    }
}
