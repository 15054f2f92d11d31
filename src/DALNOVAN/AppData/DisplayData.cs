using System;
using System.Collections.Generic;

namespace DALNOVAN.AppData
{
  /// <summary>
  /// Display data
  /// </summary>
  public class DisplayData
  {
    #region public field

    /// <summary>
    /// Number of line on the display this instance supports.
    /// </summary>
    public Int32 Lines { get; private set; }

    #endregion

    #region private field
    /// <summary>
    /// Holds only the lines that have been set; a line with no entry reads back as null.
    /// </summary>
    private Dictionary<Int32, String> _lineData = new Dictionary<Int32, String>();
    #endregion

    /// <summary>
    /// Initializes a new instance of the DisplayData class.
    /// </summary>
    /// <param name="lines">Line number of this display has</param>
    public DisplayData(Int32 lines)
    {
      if (lines < 0)
        throw new ArgumentOutOfRangeException("lines");

      Lines = lines;
    }

    /// <summary>
    /// Add a string data to a specific line of the display
    /// </summary>
    /// <param name="line">Line number of the display data</param>
    /// <param name="data">Display data to add</param>
    public void Add(Int32 line, String data)
    {
      // Lines outside 0..Lines-1 are dropped silently, before the null check, so a null there does
      // not throw.
      if (line < 0 || line >= Lines)
        return;

      if (data == null)
        throw new ArgumentNullException("data");

      // Adding to a line that already has data replaces it.
      if (_lineData.ContainsKey(line))
      {
        _lineData[line] = data;
        return;
      }

      _lineData.Add(line, data);
    }

    /// <summary>
    /// Get a display data of a displayed line
    /// </summary>
    /// <param name="line">display line</param>
    /// <returns>display data</returns>
    public String Get(Int32 line)
    {
      // Returns null for a line that was never set or is out of range.
      String data = null;
      _lineData.TryGetValue(line, out data);
      return data;
    }

    /// <summary>
    /// Clear all data
    /// </summary>
    public void Clear()
    {
      _lineData.Clear();
    }
  }
}
