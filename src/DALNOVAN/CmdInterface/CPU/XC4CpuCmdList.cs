namespace DALNOVAN.CmdInterface.CPU
{
    using System;

    /// <summary>
    /// Cpu commands used for the SafetyDisplayConfigurator.
    /// </summary>
    internal static class XC4CpuCmdList
    {
        #region Fields

        /// <summary>
        /// Admin command.
        /// </summary>
        public static XC4Command cmdAdmin = new XC4Command("Admin", 1);

        /// <summary>
        /// Version command.
        /// </summary>
        public static XC4Command cmdVersion = new XC4Command("Version", 0);

        /// <summary>
        /// Exit command.
        /// </summary>
        public static XC4Command cmdExit = new XC4Command("Exit", 0);

        /// <summary>
        /// Command to enter downloadmode
        /// </summary>
        public static XC4Command cmdMonitor = new XC4Command("*****", 0);

        /// <summary>
        /// Command to set a value.
        /// </summary>
        public static XC4Command cmdSet = new XC4Command("Set", 2);

        /// <summary>
        /// Command to get a value
        /// </summary>
        public static XC4Command cmdGet = new XC4Command("Get", 1);

        /// <summary>
        /// Command for saving.
        /// </summary>
        public static XC4Command cmdSave = new XC4Command("Save", 1);

        /// <summary>
        /// Terminate command.
        /// </summary>
        public static XC4Command cmdTerminate = new XC4Command("Terminate", 0);

        /// <summary>
        /// S0 command.
        /// </summary>
        public static XC4Command cmdS0 = new XC4Command("S0", 3);

        /// <summary>
        /// Echo command.
        /// </summary>
        public static XC4Command cmdEcho = new XC4Command("Echo", 1);

        /// <summary>
        /// Sys command.
        /// </summary>
        public static XC4Command cmdSys = new XC4Command("Sys", 1);

        /// <summary>
        /// Prefix command
        /// </summary>
        public static XC4Command cmdPrefix = new XC4Command("Prefix", 1);

        /// <summary>
        /// Show command
        /// </summary>
        public static XC4Command cmdShow = new XC4Command("Show", 2);

        /// <summary>
        /// Time command.
        /// </summary>
        public static XC4Command cmdTime = new XC4Command("Time", 1);

        /// <summary>
        /// Date command.
        /// </summary>
        public static XC4Command cmdDate = new XC4Command("Date", 1);

        /// <summary>
        /// Reset command
        /// </summary>
        public static XC4Command cmdReset = new XC4Command("Reset", 1);

        #endregion

        #region Static Methods

        /// <summary>
        /// Formats the time.
        /// </summary>
        /// <param name="time">The time.</param>
        /// <returns>string with the format </returns>
        public static string FormatTime(DateTime time)
        {
            const string HOUR = "HH";
            const string MINUTE = "mm";
            const string SECOND = "ss";

            // This uses the 24-hour format with zero padding; for example 14:05:09 for five past
            // two in the afternoon.
            string strTimeFormat = HOUR + ":" + MINUTE + ":" + SECOND;

            // No culture is passed, so the current culture supplies the time separator for ":".
            string result = time.ToString(strTimeFormat);

            return result;
        }

        /// <summary>
        /// Formats the date.
        /// </summary>
        /// <param name="date">The date.</param>
        /// <returns>string with the format </returns>
        public static string FormatDate(DateTime date)
        {
            const string DAY = "dd";
            const string MONTH = "MM";
            const string YEAR = "yyyy";

            // The output is day, month, then a four-digit year; for example 03.07.2024.
            string strDateFormat = DAY + "." + MONTH + "." + YEAR;

            // With no culture given, the current culture's date separator can replace the "."
            // here.
            string result = date.ToString(strDateFormat);

            return result;
        }

        /// <summary>
        /// Gets the show command.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns>show command instance.</returns>
        public static XC4Command GetShowOut(int index)
        {
            const string OUT = "Out";

            // Zero is accepted; only negative indices are rejected.
            if (index < 0)
            {
                throw new ArgumentOutOfRangeException("index msut be >=0");
            }

            // A new command is built on every call, so the shared cmdShow instance's Args are
            // never changed.
            XC4Command showOutCmd = new XC4Command(cmdShow.Name, 2);
            // The arguments are, for example, "Out" and "3" for index 3. The index is formatted
            // with the current culture.
            showOutCmd.Args = new string[] { OUT, index.ToString() };

            return showOutCmd;
        }

        /// <summary>
        /// Gets the read time command.
        /// </summary>
        /// <returns>Command instance.</returns>
        public static XC4Command GetReadTime()
        {
            // This reuses the Time command name with zero arguments, which marks it as a read;
            // cmdTime itself takes one argument, for a set.
            return new XC4Command(cmdTime.Name, 0);
        }

        /// <summary>
        /// Gets the read date Command.
        /// </summary>
        /// <returns>Command instance.</returns>
        public static XC4Command GetReadDate()
        {
            // This is the same pattern as GetReadTime: the Date name with zero arguments.
            return new XC4Command(cmdDate.Name, 0);
        }

        #endregion

        /// <summary>
        /// Nack definition
        /// </summary>
        private static readonly string NACK = new string(new char[] { '\x15' });

        /// <summary>
        /// ACK definition
        /// </summary>
        private static readonly string ACK = new string(new char[] { '\x06' });

        #region Constants

        /// <summary>
        /// Cursor prompt
        /// </summary>
        public const string Prompt = "?:";

        /// <summary>
        /// Rx echo on eot
        /// </summary>
        public const string RxEchoOnEot = "\r\n";

        /// <summary>
        /// Rx echo off eot
        /// </summary>
        public static readonly string RxEchoOffEot = new string(new char[] { '\x04' });

        /// <summary>
        /// Tx eot
        /// </summary>
        public const string TxEot = "\r\n";

        #endregion
    }
}
