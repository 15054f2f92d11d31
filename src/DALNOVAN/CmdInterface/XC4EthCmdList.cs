/*
 * Command templates and line terminators for the Ethernet interface. Replies end with the RxEot
 * marker and sent commands end with CRLF. Save, restart, reload and version are created with 0.
 */
namespace DALNOVAN.CmdInterface
{
    static class XC4EthCmdList
    {
        public const string RxEot = "<<EOT\r\n";
        public const string TxEot = "\r\n";


        public static XC4Command cmdSave = new XC4Command("save", 0);
        public static XC4Command cmdRestart = new XC4Command("restart", 0);
        public static XC4Command cmdReload = new XC4Command("reload", 0);

        public static XC4Command cmdSet = new XC4Command("Set", 2);
        public static XC4Command cmdGet = new XC4Command("Get", 1);
        public static XC4Command cmdVersion = new XC4Command("version", 0);

    }
}
