using System;
using SafetyDisplayConfigurator.XCAType;
using System.Resources;
using SolarDisplayConfiguratorBase;

namespace SafetyDisplayConfigurator
{
  class DefineXCADispValidator
  {
    private ResourceManager _rmMessage = WizardPageBase.ResManagerMessage;

    public DefineXCADispValidator()
    {
    }

    /// <summary>
    /// Varidate if a defined variable is asigned to multi lines
    /// </summary>
    /// <param name="varLine">Variables</param>
    /// <param name="line">Line number</param>
    /// <returns>Validation result. Result ok is true, otherwise false.</returns>
    public bool ValidateLineVariable(XCAVariableType[] varLine, int line)
    {
      // Reports false when the variable on the given line also appears on another line. None may
      // repeat freely.
      for (int i = 0; i < varLine.Length; i++)
      {
        if (i != line && varLine[line] == varLine[i] && varLine[line] != XCAVariableType.None)
          return false;
      }

      return true;
    }

    /// <summary>
    /// Check if the string value could be handled as float value.
    /// </summary>
    /// <param name="txtVal">String of value</param> 
    /// <returns>Check result. If the value is float, return true, otherwise return false</returns>
    public bool IsFloatValue(string txtVal)
    {
      // Comma and dot are both accepted as the separator, and exactly one separator is required,
      // so "1.5" and "1,5" pass the count but "15" and "1.2.3" do not.
      txtVal = txtVal.Replace(',', '.');
      int num = 0, idx = 0;
      while (idx >= 0)
      {
        idx = txtVal.IndexOf('.', idx);
        if (idx >= 0)
        {
          idx++;
          num++;
        }
      }
      if (num != 1)
        return false;
      double dummyOut;
      if (!double.TryParse(txtVal,
              System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowThousands,
              System.Globalization.CultureInfo.CreateSpecificCulture("de-DE"), out dummyOut))
      {
        return false;
      }
      return true;
    }

    /// <summary>
    /// Check if the string value is the valid integer type
    /// </summary>
    /// <param name="txtVal">value to check</param>
    /// <param name="digits">target digits to set the value</param>
    /// <param name="err">error message</param>
    public bool IntValueValidating(string txtVal, int digits, out string err)
    {
      bool result = true;
      err = "";
      Int32 value;
      // Negative numbers are rejected as invalid input before the digit count is checked.
      if (!Int32.TryParse(txtVal, out value) || value < 0)
      {
        result = false;
        err = _rmMessage.GetString("strErrInvalidInput");
      }
      else
      {
        if (!ValidateValRange(txtVal, digits))
        {
          result = false;
          err = _rmMessage.GetString("strErrInvalidLineValue");
        }
      }

      return result;
    }

    /// <summary>
    /// Check if the string value is the valid integer type
    /// </summary>
    /// <param name="txtVal">value to check</param>
    /// <param name="digits">target digits to set the value</param>
    /// <param name="xcaVarType">X Safe 440 variable type</param>
    /// <param name="err">error message</param>
    public bool DateValueValidating(string txtVal, int digits, XCAVariableType xcaVarType, out string err)
    {
      // skip empty string
      err = "";
      // An empty entry is valid and leaves the field unset.
      if (txtVal == "")
        return true;

      if ((xcaVarType != XCAVariableType.AccDateLong) &&
          (xcaVarType != XCAVariableType.AccDateShort) &&
          (xcaVarType != XCAVariableType.AccDateUltraShort))
        throw new ArgumentOutOfRangeException("xcaVarType");

      // Long and short dates are day.month.year; ultra-short is day.month only.
      int splitNum = (xcaVarType != XCAVariableType.AccDateUltraShort) ? 3 : 2;
      String[] txtSplit = txtVal.Split(new Char[] { '.' });

      if (txtSplit.Length != splitNum)
      {
        err = _rmMessage.GetString("strErrInvalidInput");
        return false;
      }

      Int32 intDay;
      // Day and month must be exactly two characters, so "1.12.24" fails and "01.12.24" passes.
      if (!Int32.TryParse(txtSplit[0], out intDay) || txtSplit[0].Length != 2)
      {
        err = _rmMessage.GetString("strErrInvalidInput");
        return false;
      }

      Int32 intMonth;
      if (!Int32.TryParse(txtSplit[1], out intMonth) || txtSplit[1].Length != 2)
      {
        err = _rmMessage.GetString("strErrInvalidInput");
        return false;
      }

      // An ultra-short date is checked against the current year, so 29.02 is accepted only in a
      // leap year.
      int lengthYear = 0, intYear = System.DateTime.Now.Year;
      if (xcaVarType != XCAVariableType.AccDateUltraShort)
      {
        lengthYear = (xcaVarType == XCAVariableType.AccDateShort) ? 2 : 4;
        if ((!Int32.TryParse(txtSplit[2], out intYear) || txtSplit[2].Length != lengthYear))
        {
          err = _rmMessage.GetString("strErrInvalidInput");
          return false;
        }
        // A two-digit year is read as 20xx, e.g. 24 becomes 2024.
        if(xcaVarType == XCAVariableType.AccDateShort)
          intYear += 2000;
      }

      System.DateTime dt;
      try
      {
        // DateTime throws on impossible dates such as 31.04; that is reported as invalid input.
        dt = new System.DateTime(intYear, intMonth, intDay);
      }
      catch (Exception)
      {
        err = _rmMessage.GetString("strErrInvalidInput");
        return false;
      }

      // Digits needed without the dots: 8 for a long date, 6 for a short date and 4 for an
      // ultra-short date.
      if(digits < 4 + lengthYear)
      {
        err = _rmMessage.GetString("strErrInvalidLineValue");
        return false;
      }

      return true;
    }

    /// <summary>
    /// Varidate range of digits and dacimal point.
    /// </summary>
    /// <param name="txtVal">String of value</param>
    /// <param name="digits">Digits</param>
    /// <returns>Validation result. Result ok is true, otherwise false.</returns>
    public bool ValidateValRange(string txtVal, int digits)
    {
      int num = 0, idx = 0;
      while (idx >= 0)
      {
        idx = txtVal.IndexOf('.', idx);
        if (idx >= 0)
        {
          idx++;
          num++;
        }
      }

      // Dots take no digit on the display, e.g. "12.34" needs 4 digits.
      if (digits < txtVal.Length - num)
        return false;
      else
        return true;
    }
  }
}
