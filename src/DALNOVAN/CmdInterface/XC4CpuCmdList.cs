/*
 * Static catalog of command templates and protocol strings for the CPU command interface. The
 * public command fields are shared instances that are not readonly. The Get… builders return new
 * XC4Command objects for variants that need different arguments, such as the read forms of Time
 * and Date. The Format… helpers produce the text a device expects for time and date values.
 */
using System;

namespace DALNOVAN.CmdInterface
{
    static class XC4CpuCmdList
    {
        private const string SET_MODE = "on";
        private const string RESET_MODE = "off";

        public const string Prompt = "?:";
        public const string RxEchoOnEot = "\r\n";
        public const string TxEot = "\r\n";

        public static XC4Command cmdAdmin = new XC4Command("Admin", 1);
        public const string AdminEnter = "<admin-password>";
        public const string AdminLeave = "off";

        public static readonly string RxEchoOffEot = ((char)0x04).ToString();  //= EOT

        public static XC4Command cmdVersion = new XC4Command("Version", 0);

        public static XC4Command cmdExit = new XC4Command("Exit", 0);

        public static XC4Command cmdMonitor = new XC4Command("*****", 0);

        public static XC4Command cmdSet = new XC4Command("Set", 2);
        public static XC4Command cmdGet = new XC4Command("Get", 1);
        public static XC4Command cmdSave = new XC4Command("Save", 1);

        public static XC4Command cmdTerminate = new XC4Command("Terminate", 0);

        public const string SaveEnter = "on";
        public const string SaveLeave = "off";

        public static XC4Command cmdS0 = new XC4Command("S0", 3);

        public static XC4Command cmdEcho = new XC4Command("Echo", 1);
        public const string EchoOn = "on";
        public const string EchoOff = "off";
        public static XC4Command cmdSys = new XC4Command("Sys", 1);
        public static XC4Command cmdPrefix = new XC4Command("Prefix", 1);

        public static XC4Command cmdShow = new XC4Command("Show", 2);
        public static XC4Command GetShowOut(int index)
        {
            // Zero is allowed. For example, GetShowOut(3) yields a Show command with Args {"Out",
            // "3"}.
            if (index < 0) throw new ArgumentOutOfRangeException("index msut be >=0");

            // A new command is built here because setting Args on the shared cmdShow would change
            // it for every other user of that field.
            XC4Command cmd = new XC4Command(cmdShow.Name, 2);
            cmd.Args = new string[] { "Out", index.ToString() };
            return cmd;
        }


        public static XC4Command cmdTime = new XC4Command("Time", 1);
        /// <summary>
        /// Returns Time with 0 instead of the 1 in cmdTime. This read form carries no new time
        /// value.
        /// </summary>
        public static XC4Command GetReadTime()
        {
            return new XC4Command(cmdTime.Name, 0);
        }
        /// <summary>
        /// HH gives a 24-hour clock, so 2:05:09 pm becomes 14:05:09. In .NET custom formats ':' is
        /// the culture's time separator, so the output follows CurrentCulture.
        /// </summary>
        public static string FormatTime(DateTime time)
        {
            return time.ToString("HH:mm:ss");
        }

        public static XC4Command cmdDate = new XC4Command("Date", 1);

        /// <summary>
        /// Like GetReadTime, this returns the Date name with 0 instead of 1, for reading the date.
        /// </summary>
        public static XC4Command GetReadDate()
        {
            return new XC4Command(cmdDate.Name, 0);
        }
        /// <summary>
        /// Day and month are zero-padded and the year has four digits, separated by literal dots.
        /// </summary>
        public static string FormatDate(DateTime date)
        {
            return date.ToString("dd.MM.yyyy");
        }


        private static readonly string NACK = ((char)0x15).ToString(); //= NAK = Negative-acknowledge
        private static readonly string ACK = ((char)0x6).ToString();   //= 06h = ACK
    }
}
