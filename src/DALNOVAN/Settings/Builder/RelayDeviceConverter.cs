/*
 * Translates between a relay output shown on a numeric display cell and the device parameters
 * behind it. ToRelayDevice reads in one direction: it finds the cells tagged with the token "r"
 * via the base class and takes the first one. It parses the relay states from that cell's current
 * display text in DispData and the relay types from the cell's configuration text.
 * ToXC4UserParameter goes the other way, turning the wizard's RelayDevice into set commands for
 * that cell. AdminParams, UserParams, WizardData and DispData are assigned through properties
 * before use.
 */
using System;
using System.Collections.Generic;
using SolarDisplayConfigurator;
using DALNOVAN.CmdInterface;

namespace DALNOVAN.Settings.Builder
{
    class RelayDeviceConverter: SysNumDispConverter
    {
        DisplayData _dispData;
        public DisplayData DispData { set { _dispData = value; } }

        public RelayDeviceConverter()
        {
            
        }

        /// <summary>Liest die Relaisauspraegungen und ihre Konfiguration aus den NumDispParametern aus.</summary>
        public bool ToRelayDevice(out RelayDevice relayDevice)
        {
            // AdminParams and DispData must both be assigned first; a missing one throws instead
            // of returning false.
            if (_adminParams == null)
                throw new ArgumentNullException("_adminParams");

            if (_dispData == null)
                throw new ArgumentNullException("_dispData");

            relayDevice = null;

            // Konfigurierte Cellennummern ermitteln.
            int[] numCells = GetNumCell("r");
            // Only the first matching cell is used. With no cell tagged "r" the method returns
            // false and relayDevice stays null.
            if (numCells.Length == 0)
                return false;

            // Any exception while parsing, such as a non-hex pair in the display text, turns into
            // false. relayDevice is not reset to null then, so it may hold a partly filled object.
            try
            {
                // Konfigurierte NumDisplay pruefen
                relayDevice = new RelayDevice();
                InitSysNumDispConfig(relayDevice, numCells[0], "r");
                // InitSysNumDispConfig resets Valid to false, so it is set to true only after that
                // call.
                relayDevice.Valid = true;

                // 1. Relaiszustaende einlesen
                byte[] relayState = GetRelayState(relayDevice.NumCellIndex, relayDevice.Digits);
                // GetRelayState returns exactly Digits bytes, one relay byte per digit.
                for (int i = 0; i < relayState.Length; i++)
                    relayDevice.SetRelay(i, relayState[i]);

                // 2. Relaiskonfiguration aus DALNOVAN-Tabelle einlesen
                List<RelayDeviceType> devices = GetRelayDeviceTypes(relayDevice);
                for (int i = 0; i < devices.Count; i++)
                    relayDevice.SetDeviceType(i, devices[i]);
            }
            catch (Exception)
            {
                return false;
            }
            
            return true;
        }

        public override List<string> ToXC4UserParameter()
        {
            // The base call also checks that UserParams and WizardData are set. With no
            // RelayDevice in the wizard data, the list comes back empty.
            List<string>  retList = base.ToXC4UserParameter();

            if (_wizardData.RelayDevice == null)
                return retList;

            List<XC4Parameter> list = new List<XC4Parameter>();

            // Cellnummer setzen & Anzahl Ziffern = 1
            XC4UserParamBuilder.UserParams = _userParams;
            int numCellIndex = _wizardData.RelayDevice.NumCellIndex;
            List<XC4Parameter> dispParam = XC4UserParamBuilder.NumDisplayParamSettings(numCellIndex, (ushort)1, 0, 0, 0, 1, -1);
            list.AddRange(dispParam);

            // No-Data-Text: Relaiszustaende
            XC4Parameter p1 = _userParams.GetNumDisplayParam(XC4UserParamHandler.NumDisplayParams.NoDataTxt, numCellIndex);
            // Relay bytes are written as '@'-prefixed hex pairs, highest index first, and stored
            // encoded as the no-data text. GetRelayState reads this same format back from the
            // display.
            string xc4Hex = ByteToXC4Hex(_wizardData.RelayDevice.GetRelayState());
            p1.Value = XC4UserParamHandler.EncodeStringEx(xc4Hex);
            list.Add(p1);

            // Invalid Anzeige
            p1 = _userParams.GetNumDisplayParam(XC4UserParamHandler.NumDisplayParams.InvalidVal, numCellIndex);
            p1.Value = "0x80000000";
            list.Add(p1);

            // Betriebsmodus = Relais
            p1 = _userParams.GetNumDisplayParam(XC4UserParamHandler.NumDisplayParams.IntensityMode, numCellIndex);
            p1.Value = "3";
            list.Add(p1);

            // Kommandos bilden
            XC4ParamConverter.XC4ParamListToSetCmdList(list.ToArray(), retList, XC4CpuCmdList.cmdSet);

            return retList;
        }

        /// <summary>Liest die konfigurierten Relaistypen aus.</summary>
        private List<RelayDeviceType> GetRelayDeviceTypes(RelayDevice relayDevice)
        {
            // Each character of the cell's Config text maps to one relay type: a digit goes
            // through RelayDevice.ToRelayDeviceType and anything else gives None. For Config "12x"
            // the list holds the types for 1 and 2, then None.
            int numCellIndex = relayDevice.NumCellIndex;

            if (numCellIndex < 0 || numCellIndex >= _adminParams.NumOfCellsDigits)
                throw new ArgumentOutOfRangeException("numCellIndex");

            List<RelayDeviceType> retListTypes = new List<RelayDeviceType>();

            // Relaisgerätetypen aus Textinfo decodieren
            string relayConfig = relayDevice.Config;
            // An empty Config yields an empty list, so ToRelayDevice sets no device types.
            if (relayConfig == "")
                return retListTypes;

            // Relaisgerätetypen auslesen
            int tmp;
            for (int i = 0; i < relayConfig.Length; i++)
            {
                if(int.TryParse(new string(relayConfig[i], 1), out tmp) == false)
                    retListTypes.Add(RelayDeviceType.None);
                else
                    retListTypes.Add(RelayDevice.ToRelayDeviceType(tmp));
            }

            return retListTypes;
        }

        /// <summary>Holt den Relaiszustand aus den NumDisplayParamten der XC-Device.</summary>
        private byte[] GetRelayState(int numCellIndex, int digits)
        {
            if (digits < 0)
                throw new ArgumentOutOfRangeException("digits");

            // Relaisanzeige aus den Anzeigedaten holen.
            string stateStr = _dispData.Get(numCellIndex);
            // A cell with no display text is read as a single zero relay byte.
            if (stateStr == null)
                stateStr = "@00";
            
            // Ein Relaisbyte in die Datenbyte-Array kopieren.
            byte[] dataBytes = new byte[digits];

            // Bytes are filled from the last index backwards, with j counting down while i walks
            // the text. Each '@' plus two hex digits fills one byte and each space fills a zero
            // byte.
            int j = dataBytes.Length - 1;
            int cnt = 0;
            int i = 0;
            bool errorState = false;
            // More groups than digits, or any character other than '@' or space, sets errorState
            // and stops the scan. With digits = 0, the first character already fails because j
            // starts at -1.
            while(i < stateStr.Length)
            {
                // Anzeige nach XC-Anzeigelänge abgeschnitten.
                // Den XC Prefix "@" kann man somit im letzten Chr erwarten.
                if (j < 0)
                {
                    errorState = true;
                    break;
                }

                if (stateStr[i] == ' ')
                {
                    dataBytes[j] = 0;
                    cnt++;
                    j--;
                    i++;
                    continue;
                }
                else if (stateStr[i] == '@')
                {
                    // Prefix ist kein Hex-Wert
                    if (i + 2 >= stateStr.Length)
                    {
                        errorState = true;
                        break;
                    }

                    // A '@' needs two more characters: "@0A" at i = 0 passes because 2 < 3, while
                    // "@0" fails. Convert.ToByte with base 16 throws on non-hex pairs, and
                    // ToRelayDevice catches that.
                    string tmp = stateStr.Substring(i + 1, 2);

                    dataBytes[j] = Convert.ToByte(tmp, 16);
                    cnt++;
                    j--;
                    i += 3;
                    continue;
                }
                else
                {
                    errorState = true;
                    break;
                }
            }

            // Fehlerhaftes Format -> Setze alle Relaiszustaende auf 0.
            if (errorState)
            {
                // On a format error every relay state becomes zero; partially parsed values are
                // discarded.
                for (int k = 0; k < dataBytes.Length; k++)
                    dataBytes[k] = 0;
            }
            else if (cnt < digits)
            {
                // Initalisiere das Datenbyte enstprechend der Länge
                byte[] copy = new byte[digits];
                // When fewer groups than digits were read, the filled bytes sit at the top of the
                // array, and the copy moves them down to index 0. With digits = 3 and "@0A@01",
                // dataBytes is [0, 0x01, 0x0A] with cnt = 2, and the copy gives [0x01, 0x0A, 0].
                Array.Copy(dataBytes, digits - cnt, copy, 0, cnt);
                dataBytes = copy;
            }

            return dataBytes;
        }

        private string ByteToXC4Hex(byte[] bytes)
        {
            if (bytes == null)
                throw new ArgumentNullException("bytes");

            System.Text.StringBuilder retString = new System.Text.StringBuilder();
            string tmpChar;
            // Writes the bytes from the highest index down, each as "@" plus two uppercase hex
            // digits. For example, [0x01, 0x0A, 0x00] becomes "@00@0A@01", which GetRelayState
            // parses back to the same array. An empty array gives an empty string.
            for (int i = bytes.Length - 1; i >= 0; i--)
            {
                tmpChar = String.Format("{0:X2}", bytes[i]);

                retString.Append("@");
                retString.Append(tmpChar);
            }

            return retString.ToString();
        }
    }
}
