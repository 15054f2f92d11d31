namespace DALNOVAN.CmdInterface.ETH
{
  /// <summary>
  /// Container für alle Eth-Modul-Module-Befehle
  /// </summary>
  static class XC4EthCmdList
  {
    /// <summary>
    /// Erwartetes Ende einer Empfangenen Message
    /// </summary>
    public const string RxEot = "<<EOT";

    /// <summary>
    /// Zu übermittelndes Ende einer Nachricht
    /// </summary>
    public const string TxEot = "\r\n";

    /// <summary>
    /// The second argument appears to be the number of arguments the command takes: Set takes 2 and
    /// Get takes 1.
    /// </summary>
    public static XC4Command cmdSave = new XC4Command("save", 0);
    public static XC4Command cmdRestart = new XC4Command("restart", 0);
    public static XC4Command cmdReload = new XC4Command("reload", 0);
    public static XC4Command cmdSet = new XC4Command("Set", 2);
    public static XC4Command cmdGet = new XC4Command("Get", 1);
    public static XC4Command cmdVersion = new XC4Command("version", 0);
  }
}
