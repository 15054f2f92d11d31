/*
 * Writes lists to text files: parameters as name and value lines, configuration errors as blocks,
 * and plain strings as lines. Each method throws ArgumentNullException for a null argument before
 * any file work. Write failures are reported by returning false instead of throwing. Parameters
 * are streamed out in ASCII, while the other two lists are built in memory and written in one
 * call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

using DALNOVAN.CmdInterface;
using DALNOVAN.IO;

namespace DALNOVAN.AppData
{
  /// <summary>
  /// Provides functionality for exporting data.
  /// </summary>
  static class DataExporter
  {
    #region public method

    /// <summary>
    /// Save the parameter list
    /// </summary>
    /// <param name="filePath">path of file to save as</param>
    /// <param name="paramList">parameter list(XC4Parameter)</param>
    public static bool StoreXC4Params(String filePath, List<XC4Parameter> paramList)
    {
      if (filePath == null)
        throw new ArgumentNullException("filePath");
      if (paramList == null)
        throw new ArgumentNullException("paramList");

      try
      {
        // FileMode.Create overwrites an existing file, and FileShare.None keeps others from
        // opening it during the write. An empty list leaves an empty file.
        using (FileStream fs = new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.None))
        using (StreamWriter sw = new StreamWriter(fs, Encoding.ASCII))
        {
          foreach (var p in paramList)
          {
            String outStr = String.Format("{0}     {1}", p.Name, p.Value);
            sw.WriteLine(outStr);
          }
        }
      }
      catch (Exception)
      {
        // ignore all exceptions
        return false;
      }

      return true;
    }

    public static bool StoreConfigError(String filePath, List<XC4ConfigError> errList)
    {
      if (errList == null)
        throw new ArgumentNullException("errList");
      if (filePath == null)
        throw new ArgumentNullException("filePath");

      StringBuilder sb = new StringBuilder();

      // Each error becomes code, command and message on their own CRLF-ended lines, followed by an
      // empty line that separates the blocks.
      foreach (XC4ConfigError err in errList)
      {
        sb.Append(err.ErrCode);
        sb.Append("\r\n");
        sb.Append(err.Cmd);
        sb.Append("\r\n");
        sb.Append(err.ErrMsg);
        sb.Append("\r\n");
        sb.Append("\r\n");
      }
      try
      {
        // This creates or overwrites the file. Only this write sits in the try, so the null checks
        // above still throw.
        File.WriteAllText(filePath, sb.ToString());
      }
      catch (Exception)
      {
        // ignore all exceptions
        return false;
      }

      return true;
    }

    public static bool StoreStringList(String filePath, List<String> list)
    {
      if (list == null)
        throw new ArgumentNullException("list");
      if (filePath == null)
        throw new ArgumentNullException("filePath");

      StringBuilder sb = new StringBuilder();

      // Every entry, the last one included, ends with CRLF, and an empty list writes an empty
      // file.
      foreach (String str in list)
      {
        sb.Append(str);
        sb.Append("\r\n");
      }

      try
      {
        File.WriteAllText(filePath, sb.ToString());
      }
      catch (Exception)
      {
        // ignore all exceptions
        return false;
      }

      return true;
    }
    #endregion
  }
}
