using System;
using System.Collections.Generic;
using System.Text;

namespace DALNOVAN.CmdInterface
{
	public abstract class XC4ParamHandler : DALNOVAN.DeviceCmdInterface.SolarDisplayFunctionLibrary
	{

    protected readonly string NAMESPACE_DELIMITER;

    #region Member
    /// <summary>
    /// Maps a key built from the enum type, the index and the enum name to its parameter.
    /// </summary>
    protected Dictionary<string, XC4Parameter> _dictParams = new Dictionary<string, XC4Parameter>();
    /// <summary>
    /// Maps the full dotted parameter name to the same parameter object, so a lookup by either key
    /// reaches one shared instance.
    /// </summary>
    protected Dictionary<string, XC4Parameter> _dictNamedParams = new Dictionary<string, XC4Parameter>();
    #endregion

    public XC4ParamHandler(string namespaceDelimiter)
    {
      NAMESPACE_DELIMITER = namespaceDelimiter;
    }

    #region private Methods

    public void Trace()
    {
      DictTrace(_dictParams);
    }

    /// <summary>
    /// Parameter anhand des Names abfragen
    /// </summary>
    /// <param name="name">Suchbegriff (Key)</param>
    /// <returns></returns>
    public XC4Parameter GetParamByName(string name)
    {
      XC4Parameter param;
      // Returns null, rather than throwing, for an unknown name.
      if (_dictNamedParams.TryGetValue(name, out param))
      {
        return param;
      }
      return null;
    }

    /// <summary>
    /// Alle Parameter des Parameterhandlers zurückgeben
    /// </summary>
    /// <returns></returns>
    public XC4Parameter[] GetAllParameter()
    {
      XC4Parameter[] retParams = new XC4Parameter[_dictParams.Count];
      Int32 index = 0;
      // The order follows the dictionary's enumeration order, which is not guaranteed to match
      // insertion order.
      foreach (KeyValuePair<String, XC4Parameter> kv in _dictParams)
      {
        retParams[index++] = kv.Value;
      }
      return retParams;
    }

    #region Key Functions
    /// <summary>
    /// Key erstellen (Dictionary Index)
    /// Wird von den Get-Funktionen verwendet überprüft ob ein Parameter am entsprechenden Index
    /// vorhanden ist.
    /// </summary>
    /// <param name="paramEnumName">Aufzählungstyp (Name eines verwendeten Enums)</param>
    /// <param name="paramType">Type des Aufzählungstyps</param>
    /// <param name="digitName">Verwendeter Index-Name</param>
    /// <param name="digit">Index) </param>
    /// <returns></returns>
    protected string GetIndexParamKey(String paramEnumName, Type paramType, String digitName, Int32 digit)
    {
      StringBuilder key = new StringBuilder();
      key.Append(paramType.ToString());
      key.Append(NAMESPACE_DELIMITER);
      key.Append(digitName);
      // Example: type SourceParams, index name "" and digit 3 produce "<type>.3.Type".
      key.AppendFormat("{0}", digit);
      key.Append(NAMESPACE_DELIMITER);
      key.Append(paramEnumName);
      return key.ToString();
    }

    /// <summary>
    /// Key erstellen (Dictionary Index)
    /// Wird von den Get-Funktionen verwendet überprüft ob ein Parameter am entsprechenden Index
    /// vorhanden ist.
    /// </summary>
    /// <param name="paramEnumName">Aufzählungstyp (Name eines verwendeten Enums)</param>
    /// <param name="paramType">Type des Aufzählungstyps</param>
    protected string GetParamKey(String paramEnumName, Type paramType)
    {
      StringBuilder key = new StringBuilder();
      key.Append(paramType.ToString());
      key.Append(NAMESPACE_DELIMITER);
      key.Append(paramEnumName);
      return key.ToString();
    }

    /// <summary>
    /// Key erstellen (Dictionary Index)
    /// Wird von den Get-Funktionen verwendet überprüft ob ein Parameter am entsprechenden Index
    /// vorhanden ist. Verwendet mehrere Indices
    /// </summary>
    /// <param name="paramEnumName">Aufzählungstyp (Name eines verwendeten Enums)</param>
    /// <param name="paramType">Type des Aufzählungstyps</param>
    /// <param name="indices">Indices</param>
    /// <returns></returns>
    protected string GetIndexParamKey(String paramEnumName, Type paramType, Int32[] indices)
    {
      // No check is made for an empty array; it yields a key with no index parts.
      if (indices == null)
      {
        throw new ArgumentNullException("indices");
      }

      StringBuilder key = new StringBuilder();
      key.Append(paramType.ToString());
      key.Append(NAMESPACE_DELIMITER);
      key.Append(paramEnumName);
      // Example: name UnitId with indices {1, 4} produces "<type>.UnitId.1.4".
      foreach (Int32 value in indices)
      {
        key.Append(NAMESPACE_DELIMITER);
        key.AppendFormat("{0}", value);
      }
      return key.ToString();
    }
    #endregion 

    /// <summary>
    /// Ohne Index
    /// Stellt zusätzlich sicher, das jeder Name nur einmalig verwendet werden kann (Dictionary-Key).
    /// </summary>
    /// <param name="header"></param>
    /// <param name="name"></param>
    /// <param name="paramEnumName">Aufzählungstyp</param>
    /// <param name="paramType">Type des Aufzählungstyps</param>
    protected void AddParam(String header, String name, String paramEnumName, Type paramType)
    {
      XC4Parameter param = new XC4Parameter(ToNameSpace(new string[] { header, name }), "");
      // Dictionary.Add throws on a duplicate key, so adding the same enum name twice under one
      // type fails, as does adding the same full parameter name twice.
      _dictParams.Add(GetParamKey(paramEnumName, paramType), param);
      _dictNamedParams.Add(param.Name, param);
    }

    #region Index Params
    /// <summary>
    /// Parameter mit (dezimalem) Index erstellen und in Dictionary einfügen
    /// </summary>
    /// <param name="header"></param>
    /// <param name="name"></param>
    /// <param name="indexName">Name des Index (vor dem Index) im Parameterstring</param>
    /// <param name="index">Index (hinter dem Index-Namen fest im Parameterstring)</param>
    /// <param name="indexMinDigits">Minimale Anzahl der Stellen hinter dem Index (00-99)</param>
    /// <param name="paramEnumName">Aufzählungstyp (Name eines verwendeten Enums)</param>
    /// <param name="paramType">Type des Aufzählungstyps</param>
    protected void AddDecIndexParam(String header, String name, String indexName, Int32 index, Int32 indexMinDigits, String paramEnumName, Type paramType)
    {
      StringBuilder format = new StringBuilder();
      // Example: indexMinDigits 2 gives the format "{0:D2}", so index 5 is written as "05".
      format.Append("{0:D");
      format.Append(indexMinDigits);
      format.Append("}");

      AddIndexParam(header, name, indexName, index, format.ToString(), paramEnumName, paramType);
    }

    /// <summary>
    /// Parameter mit (hexadezimalem) Index erstellen und in Dictionary einfügen
    /// </summary>
    /// <param name="header"></param>
    /// <param name="name"></param>
    /// <param name="indexName">Name des Index (vor dem Index) im Parameterstring</param>
    /// <param name="index">Index (hinter dem Index-Namen fest im Parameterstring)</param>
    /// <param name="indexMinDigits">Minimale Anzahl der Stellen hinter dem Index (00-cf)</param>
    /// <param name="paramEnumName">Aufzählungstyp (Name eines verwendeten Enums)</param>
    /// <param name="paramType">Type des Aufzählungstyps</param>
    protected void AddHexIndexParam(String header, String name, String indexName, Int32 index, Int32 indexMinDigits, String paramEnumName, Type paramType)
    {
      StringBuilder format = new StringBuilder();
      // Lowercase hex: indexMinDigits 2 gives "{0:x2}", so index 12 is written as "0c".
      format.Append("{0:x");
      format.Append(indexMinDigits);
      format.Append("}");

      AddIndexParam(header, name, indexName, index, format.ToString(), paramEnumName, paramType);
    }

    /// <summary>
    /// Parameter mit String-Index erstellen und in Dictionary einfügen
    /// </summary>
    /// <param name="header"></param>
    /// <param name="name"></param>
    /// <param name="indexName">Name des Index (z.B. Sensor)</param>
    /// <param name="namedIndex">Index (z.B. S_VRtd) im Parameterstring</param>
    /// <param name="index">Index im Prameterstring</param>
    /// <param name="paramEnumName">Aufzählungstyp (Name eines verwendeten Enums)</param>
    /// <param name="paramType">Type des Aufzählungstyps</param>
    protected void AddStringIndexParam(String header, String name, String indexName, String namedIndex, Int32 index, String paramEnumName, Type paramType)
    {
      // Header setzen
      XC4Parameter param = new XC4Parameter(ToNameSpace(new string[] { header, namedIndex ,name }), "");
      // The dictionary key uses the numeric index, while the parameter name uses namedIndex.
      _dictParams.Add(GetIndexParamKey(paramEnumName, paramType, indexName, index), param);

      _dictNamedParams.Add(param.Name, param);
    }
    #endregion

    private void AddIndexParam(String header, String name, String indexName, Int32 index, String indexFormat, String paramEnumName, Type paramType) 
    {
            // Index formatieren
      string strIndex = String.Format(indexName + indexFormat, index);

      // Header setzen
      XC4Parameter param = new XC4Parameter(ToNameSpace(new string[] { header, strIndex, name }), "");
      // The key uses the raw integer index, not the formatted one, so decimal and hex formatting
      // produce the same key.
      _dictParams.Add(GetIndexParamKey(paramEnumName, paramType, indexName, index), param);
      _dictNamedParams.Add(param.Name, param);

    }

    /// <summary>
    /// Parameter mit mehreren Indices erstellen und in Dictionary einfügen
    /// </summary>
    /// <param name="name"></param>
    /// <param name="indexNames">Name des Index (vor dem Index) im Parameterstring</param>
    /// <param name="indices">Indices (hinter dem Index-Namen fest im Parameterstring)
    /// </param>
    /// <param name="indexFormat">
    /// Numerische anzeige der Indices (hinter dem Index-Namen fest im Parameterstring) im Parameterstring (dezimal, hexadezimal, vorgestellter 0 zum Auffüllen)
    /// Roter Font in der Hilfe nutzen
    /// </param>
    /// <param name="paramEnumName">Aufzählungstyp (Name eines verwendeten Enums)</param>
    /// <param name="paramType">Type des Aufzählungstyps</param>
    protected void AddIndexParam(String name, String[] indexNames, Int32[] indices, String indexFormat, String paramEnumName, Type paramType)
    {
      if (indexNames == null)
      {
        throw new ArgumentNullException("indexNames");
      }

      if (indices == null)
      {
        throw new ArgumentNullException("indices");
      }

      if (indexNames.Length != indices.Length)
      {
        throw new ArgumentException("indexNames.Length != indices.Length");
      }
      // Index Array erstellen und formatieren
      String[] index = new String[indexNames.Length];
      for (Int32 i = 0; i < index.Length; i++)
      {
        // Each index name gets its own index appended. Example: with the format "{0:D1}", the
        // index names "a." and "b." with indices 2 and 7 give "a.2" and "b.7".
        index[i] = String.Format(indexNames[i] + indexFormat, indices[i]);
      }

      // Header setzen
      List<String> naming = new List<String>();
      naming.AddRange(index);
      naming.Add(name);

      XC4Parameter param = new XC4Parameter(ToNameSpace(naming.ToArray()), "");
      // Only the indices enter this key, not the index names.
      _dictParams.Add(GetIndexParamKey(paramEnumName, paramType, indices), param);
      _dictNamedParams.Add(param.Name, param);
    }

    /// <summary>
    /// Erstellt den Parameterheader anhand von Ebenennamen
    /// Trennt die Ebenennamen mit NAMESPACE_DELIMITER
    /// </summary>
    /// <param name="naming">Ebenennamen (kann leere Strings "" enthalten)</param>
    /// <returns>Header</returns>
    protected String ToNameSpace(params String[] naming)
    {
      if (naming == null)
      {
        throw new ArgumentNullException("naming");
      }
      StringBuilder nameSpace = new StringBuilder();

      foreach (String part in naming)
      {
          // Empty parts are skipped, so no doubled or leading delimiter is produced. Example:
          // {"Eth", "", "x"} gives "Eth.x".
          if (part != "")
          {
              if (nameSpace.Length != 0)
              {
              nameSpace.Append(NAMESPACE_DELIMITER);
              }
              nameSpace.Append(part);
          }
      }
      return nameSpace.ToString();
    }

    protected String ToNameSpaceEx(String[] naming)
    {
      if (naming == null)
      {
        throw new ArgumentNullException("naming");
      }
      StringBuilder nameSpace = new StringBuilder();

      foreach (String part in naming)
      {
        // Unlike ToNameSpace, empty parts are kept. Example: {"fields", ""} gives "fields." with a
        // trailing delimiter, which is then used as an index prefix.
        if (nameSpace.Length != 0)
        {
          nameSpace.Append(NAMESPACE_DELIMITER);
        }
        nameSpace.Append(part);
      }
      return nameSpace.ToString();
    }

    /// <summary>
    /// Parameterdictionary auf die Trace-Konsole (sofern verfügbar) ausgeben
    /// </summary>
    /// <param name="dict">Ausgabe des Trace-Vorgangs</param>
    protected void DictTrace(Dictionary<String, XC4Parameter> dict)
    {
      // The loop body is empty, so this produces no output.
      foreach (KeyValuePair<String, XC4Parameter> kv in dict)
      {
      }
    }

    #endregion
    
	}
}
