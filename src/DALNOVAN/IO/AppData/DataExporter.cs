/*
 * Writes application data to text files: parameter name/value pairs, configuration error records
 * and plain string lists. Each method throws ArgumentNullException for a null argument before it
 * touches the file. After that, any I/O failure is reported by returning false rather than by
 * throwing, so callers must check the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using DALNOVAN;
using DALNOVAN.CmdInterface;
using DALNOVAN.Settings.Builder;

namespace DALNOVAN.IO.AppData
{
    static class DataExporter
    {
        /// <summary>
        /// Writes one line per parameter: its name, five spaces and its value, so name A with value
        /// 7 gives "A     7". The target file is created or truncated and opened without sharing.
        /// ASCII encoding turns characters outside that range into question marks.
        /// </summary>
        public static bool StoreXC4Params(string filePath, List<XC4Parameter> paramList)
        {
            if (filePath == null)
            {
                throw new ArgumentNullException("filePath");
            }
            if (paramList == null)
            {
                throw new ArgumentNullException("paramList");
            }

            
            try
            {
                using (FileStream fs = new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    using (StreamWriter sw = new StreamWriter(fs, Encoding.ASCII))
                    {
                        foreach (XC4Parameter p in paramList)
                        {
                            sw.WriteLine(p.Name + "     " + p.Value);
                        }
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Each error becomes three CRLF-terminated lines (code, command and message) followed by
        /// one empty line as a separator. An empty list produces an empty file.
        /// </summary>
        public static bool StoreConfigError(string filePath, List<XC4ConfigError> errList)
        {
            if (errList == null)
            {
                throw new ArgumentNullException("errList");
            }
            if (filePath == null)
            {
                throw new ArgumentNullException("filePath");
            }

            StringBuilder sb = new StringBuilder();

            foreach (XC4ConfigError c in errList)
            {
                sb.Append(c.ErrCode);
                sb.Append("\r\n");
                sb.Append(c.Cmd);
                sb.Append("\r\n");
                sb.Append(c.ErrMsg);
                sb.Append("\r\n");
                sb.Append("\r\n");
            }
            try
            {
                File.WriteAllText(filePath, sb.ToString());
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Writes each string followed by CRLF. An empty list produces an empty file, and a null
        /// entry adds only the line break.
        /// </summary>
        public static bool StoreStringList(string filePath, List<string> list)
        {
            if (list == null)
            {
                throw new ArgumentNullException("list");
            }
            if (filePath == null)
            {
                throw new ArgumentNullException("filePath");
            }

            StringBuilder sb = new StringBuilder();

            foreach (string s in list)
            {
                sb.Append(s);
                sb.Append("\r\n");
            }
            try
            {
                File.WriteAllText(filePath, sb.ToString());
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
    }
}
