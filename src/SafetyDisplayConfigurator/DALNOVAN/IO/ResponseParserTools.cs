/*
 * Static helpers shared by the scan response parsers. They turn raw reply bytes into text, split
 * that text into a dictionary of lower-cased keys and values, and check single values as IP
 * address, subnet mask, MAC address, hex literal or boolean. The address and hex checks return
 * false for null or malformed input rather than throwing.
 */
using System;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using DALNOVAN.IO;

namespace SafetyDisplayConfigurator.DALNOVAN.IO
{
    class ResponseParserTools
    {
        /// <summary>
        /// Expects at least one byte, because an empty array makes the index -1 and throws. A
        /// single trailing zero byte is dropped before the text is decoded with the system default
        /// code page.
        /// </summary>
        public static string ResponseToString(byte[] response)
        {
            //remove last char if zero
            //DALNOVAN Device doesnt terminate message with 0
            if (response[response.Length - 1] == 0)
            {
                byte[] tmp = new byte[response.Length - 1];
                Array.Copy(response, tmp, tmp.Length);
                response = tmp;
            }

            return Encoding.Default.GetString(response);
        }

        public static Dictionary<string, string> GetResponseValues(string strResponse, string keyValDelimiter, string itemDelimiter)
        {
            bool ok = true;
            //parse response

            string[] items = strResponse.Split(itemDelimiter.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

            Dictionary<string, string> dictValues = new Dictionary<string, string>();

            foreach (string item in items)
            {
                string[] keyVal = item.Split(keyValDelimiter.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                // Each item must split into exactly two non-empty parts. An item such as "a=" or
                // "a=b=c" makes the whole result null, while empty input gives an empty
                // dictionary.
                if (keyVal.Length != 2)
                {
                    ok = false;
                    break;
                }

                keyVal[0] = keyVal[0].Trim();
                keyVal[1] = keyVal[1].Trim();
                dictValues.Add(keyVal[0].ToLower(), keyVal[1]);
            }

            if (!ok)
                return null;

            return dictValues;
        }

        public static bool IsHexVal(string val)
        {
            if (val == null)
                return false;
            return Regex.IsMatch(val, "^0[xX][\\da-fA-F]+$");
        }

        public static bool ParseMacAddr(string macAddr)
        {
            if (macAddr == null)
                return false;
            string[] parts = macAddr.Split(':');
            if (parts.Length != 6)
                return false;
            // Requires six colon-separated groups of exactly two hex digits, so dash-separated or
            // single-digit groups fail.
            Regex reg = new Regex("^[\\da-fA-F]{2}$");
            foreach (string part in parts)
            {
                if (!reg.IsMatch(part))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Accepts whatever IPAddress.Parse accepts, including IPv6 text and short IPv4 forms such
        /// as 10.1.
        /// </summary>
        public static bool ParseIPAddr(string ipAddr)
        {
            if (ipAddr == null)
                return false;

            try
            {
                IPAddress.Parse(ipAddr);
            }
            catch (FormatException)
            {
                return false;
            }
            return true;
        }

        public static bool ParseSubnetMask(string subnetmask)
        {
            if (subnetmask == null)
                return false;
            string pattern = "^(((255\\.){3}(255|254|252|248|240|224|192|128|0+))|((255\\.){2}(255|254|252|248|240|224|192|128|0+)\\.0)|((255\\.)(255|254|252|248|240|224|192|128|0+)(\\.0+){2})|((255|254|252|248|240|224|192|128|0+)(\\.0+){3}))$";
            return Regex.IsMatch(subnetmask, pattern);
        }

        public static bool DecodeBool(string val, out bool decodedVal)
        {
            decodedVal = false;
            bool ok = true;
            // This is a case-insensitive match against True or False. val must not be null, and no
            // trimming is done here.
            if (val.ToLower() == true.ToString().ToLower())
            {
                decodedVal = true;
            }
            else if (val.ToLower() == false.ToString().ToLower())
            {
                decodedVal = false;
            }
            else
            {
                ok = false;
            }
            return ok;
        }
    }
}
