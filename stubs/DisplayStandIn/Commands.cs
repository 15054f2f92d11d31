// Stand-in for the XCA display (XC4 CPU board + Ethernet module), for tests and tries on this
// machine; not the device's firmware.
//
// The two command languages, as the program speaks them (see the README's stand-in section). A telegram is one
// line; the answer is the output lines (each ending in CR LF) and then the end marker:
//   CPU board (TCP tunnel port, UDP CPU config port):
//     echo off: output, then 0x04.  echo on: the command line echoed, CR LF, output, then "?:".
//     Exit / Terminate answer CR LF only.  A new session starts with echo on.
//     *****, Echo on|off, Admin off|<password>, Prefix <p>, S0 ..., Save off -> no output
//     Version          -> "Pelmeto DALNOVAN <cpu version> Mar 05 2014"
//     Get <name>       -> the stored user parameter;  Sys .<name> -> the stored admin parameter Sys.<name>
//     Set <name> <v>   -> stores v (everything after the name) in a known user or Sys. parameter
//     Show Out <n>     -> display line n in double quotes, rendered from the stored values (below)
//     Time [HH:mm:ss], Date [dd.MM.yyyy] -> set the display clock, or without argument read it
//     Save on          -> user and admin parameters to the file;  Terminate -> reload them from it
//   Ethernet module (TCP config port, UDP ETH config port): output, then "<<EOT".
//     version -> "<eth version>";  Get / Set as above for Eth. parameters;
//     save -> Eth. parameters to the file;  restart -> reload them from it.
//   Unknown commands and names answer "ERROR(S):", CR LF, one message line, CR LF, end marker.
//
// Show Out <n> renders line n from D-field n (DALNOVAN.Out.Field.D<n>.*) in a cell of
// Sys.NumOfCells.N<n> digits (hex). The stand-in has no measured inputs, so every input channel
// reads 0: a line with InputChannel >= 0 shows ((0 * ScaleFactor) >> ShiftNum) + Offset; a line
// with InputChannel -1 shows InvalidValue if it is defined (not 0x80000000), else NoDataText. A
// number gets MinNumOfDigits digits; the text is Prolog + value + Epilog, padded with blanks to the
// cell width (right-aligned unless IsLeftAligned is true; "@hh" counts as one digit); bit i of
// DotMask puts a '.' after digit i counted from the left of the cell.

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace DisplayStandIn
{
    /// <summary>State of one command session (one TCP connection, or one UDP config channel).</summary>
    internal sealed class CpuSession
    {
        public bool Echo = true;
        public bool Admin;
    }

    public sealed partial class DisplayStandIn
    {
        private const string CrLf = "\r\n";
        private const string EchoOnEnd = "?:";
        private const string EchoOffEnd = "\x04";
        private const string EthEnd = "<<EOT";
        private const string VersionDate = "Mar 05 2014";
        private const string FieldPrefix = "DALNOVAN.Out.Field.D";
        private const long Undefined = -0x80000000L;

        private TimeSpan _clockOffset = TimeSpan.Zero;

        /// <summary>Runs one CPU command line; returns the whole answer with its end marker.</summary>
        private string RunCpu(string line, CpuSession session)
        {
            string word = FirstWord(line, out string rest);
            string echo = session.Echo ? line + CrLf : "";
            string output;
            try
            {
                switch (word.ToLowerInvariant())
                {
                    case "*****":
                    case "prefix":
                    case "s0":
                        output = "";
                        break;
                    case "echo":
                        if (!IsOneOf(rest, "on", "off"))
                            throw new CommandError("Echo needs on or off");
                        session.Echo = rest.Equals("on", StringComparison.OrdinalIgnoreCase);
                        output = "";
                        break;
                    case "admin":
                        if (rest.Length == 0)
                            throw new CommandError("Admin needs off or a password");
                        session.Admin = !rest.Equals("off", StringComparison.OrdinalIgnoreCase);
                        output = "";
                        break;
                    case "version":
                        output = "Pelmeto DALNOVAN " + CpuVersion + " " + VersionDate + CrLf;
                        break;
                    case "get":
                        output = Lookup(Section.User, rest) + CrLf;
                        break;
                    case "sys":
                        output = Lookup(Section.Admin, "Sys" + (rest.StartsWith(".") ? rest : "." + rest)) + CrLf;
                        break;
                    case "set":
                        Store(rest, Section.User, Section.Admin);
                        output = "";
                        break;
                    case "show":
                        output = ShowOut(rest) + CrLf;
                        break;
                    case "time":
                        output = Clock(rest, "HH:mm:ss", (now, t) => now.Date + t.TimeOfDay);
                        break;
                    case "date":
                        output = Clock(rest, "dd.MM.yyyy", (now, d) => d.Date + now.TimeOfDay);
                        break;
                    case "save":
                        if (!IsOneOf(rest, "on", "off"))
                            throw new CommandError("Save needs on or off");
                        if (rest.Equals("on", StringComparison.OrdinalIgnoreCase))
                            SaveSections(Section.User, Section.Admin);
                        output = "";
                        break;
                    case "exit":
                        return CrLf;
                    case "terminate":
                        ReloadSections(Section.User, Section.Admin);
                        session.Echo = true;
                        session.Admin = false;
                        return CrLf;
                    default:
                        throw new CommandError("Unknown command " + word);
                }
            }
            catch (CommandError e)
            {
                output = ErrorText(e.Message);
            }
            return echo + output + (session.Echo ? EchoOnEnd : EchoOffEnd);
        }

        /// <summary>Runs one Ethernet module command line; returns the answer with "&lt;&lt;EOT".</summary>
        private string RunEth(string line)
        {
            string word = FirstWord(line, out string rest);
            string output;
            try
            {
                switch (word.ToLowerInvariant())
                {
                    case "version":
                        output = EthVersion + CrLf;
                        break;
                    case "get":
                        output = Lookup(Section.Eth, rest) + CrLf;
                        break;
                    case "set":
                        Store(rest, Section.Eth);
                        output = "";
                        break;
                    case "save":
                        SaveSections(Section.Eth);
                        output = "";
                        break;
                    case "restart":
                        ReloadSections(Section.Eth);
                        output = "";
                        break;
                    default:
                        throw new CommandError("Unknown command " + word);
                }
            }
            catch (CommandError e)
            {
                output = ErrorText(e.Message);
            }
            return output + EthEnd;
        }

        private string Lookup(Section section, string name)
        {
            string value;
            if (name.Length == 0)
                throw new CommandError("Parameter name missing");
            if (!_store.TryGet(section, name, out value))
                throw new CommandError("Unknown parameter " + name);
            return value;
        }

        /// <summary>"name value": the value is everything after the blank that follows the name.</summary>
        private void Store(string args, params Section[] sections)
        {
            int gap = args.IndexOf(' ');
            string name = gap < 0 ? args : args.Substring(0, gap);
            string value = gap < 0 ? "" : args.Substring(gap + 1);
            if (name.Length == 0)
                throw new CommandError("Parameter name missing");
            if (!sections.Any(s => _store.TrySet(s, name, value)))
                throw new CommandError("Unknown parameter " + name);
        }

        private void SaveSections(params Section[] sections)
        {
            try
            {
                _store.Save(sections);
            }
            catch (Exception e) when (e is System.IO.IOException || e is UnauthorizedAccessException)
            {
                throw new CommandError("Save failed");
            }
        }

        private void ReloadSections(params Section[] sections)
        {
            _store.Reload(sections);
            ApplyOverrides(sections);
        }

        private string ShowOut(string args)
        {
            string what = FirstWord(args, out string number);
            int line;
            if (!what.Equals("Out", StringComparison.OrdinalIgnoreCase) || !int.TryParse(number, out line))
                throw new CommandError("Show needs Out and a line number");
            string text = Render(line);
            if (text == null)
                throw new CommandError("No display line " + number);
            return "\"" + text + "\"";
        }

        private string Clock(string arg, string format, Func<DateTime, DateTime, DateTime> combine)
        {
            DateTime now = DateTime.Now + _clockOffset;
            if (arg.Length == 0)
                return now.ToString(format, CultureInfo.InvariantCulture) + CrLf;

            DateTime given;
            if (!DateTime.TryParseExact(arg, format, CultureInfo.InvariantCulture, DateTimeStyles.None, out given))
                throw new CommandError("Expected " + format);
            _clockOffset = combine(now, given) - DateTime.Now;
            return "";
        }

        /// <summary>The text display line n shows now, or null if the display has no such line.</summary>
        private string Render(int n)
        {
            string field = FieldPrefix + n + ".";
            if (_store.Get(field + "InputChannel") == null)
                return null;

            long width = Number(_store.Get("Sys.NumOfCells.N" + n), 16, 0);
            if (width <= 0)
                return "";

            long channel = Number(_store.Get(field + "InputChannel"), 10, -1);
            long value;
            if (channel >= 0)
            {
                const long input = 0; // no measured inputs here
                value = ((input * Number(_store.Get(field + "Conversion.Scf.ScaleFactor"), 10, 1))
                         >> (int)Number(_store.Get(field + "Conversion.Scf.ShiftNum"), 10, 0))
                        + Number(_store.Get(field + "Conversion.Scf.Offset"), 10, 0);
            }
            else
            {
                value = Number(_store.Get(field + "InvalidValue"), 10, Undefined);
            }

            string core;
            if (value == Undefined)
            {
                core = Unquote(_store.Get(field + "NoDataText"));
            }
            else
            {
                int minDigits = (int)Number(_store.Get(field + "Conversion.MinNumOfDigits"), 10, 1);
                core = (value < 0 ? "-" : "") + Math.Abs(value).ToString(CultureInfo.InvariantCulture).PadLeft(minDigits, '0');
            }

            List<string> digits = Digits(Unquote(_store.Get(field + "Prolog")) + core + Unquote(_store.Get(field + "Epilog")));
            bool left = string.Equals(_store.Get(field + "Conversion.IsLeftAligned"), "true", StringComparison.OrdinalIgnoreCase);
            while (digits.Count < width)
            {
                if (left)
                    digits.Add(" ");
                else
                    digits.Insert(0, " ");
            }

            long dotMask = Number(_store.Get(field + "Conversion.DotMask"), 10, 0);
            var text = new StringBuilder();
            for (int i = 0; i < digits.Count; i++)
            {
                text.Append(digits[i]);
                if (i < 63 && ((dotMask >> i) & 1) == 1)
                    text.Append('.');
            }
            return text.ToString();
        }

        /// <summary>Splits a cell text into digit positions; "@hh" (a raw segment pattern) is one.</summary>
        private static List<string> Digits(string text)
        {
            var digits = new List<string>();
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '@' && i + 2 < text.Length && Uri.IsHexDigit(text[i + 1]) && Uri.IsHexDigit(text[i + 2]))
                {
                    digits.Add(text.Substring(i, 3));
                    i += 2;
                }
                else
                {
                    digits.Add(text[i].ToString());
                }
            }
            return digits;
        }

        /// <summary>Decimal or 0x-hex value as the device stores it; 0x80000000..0xFFFFFFFF are negative.</summary>
        private static long Number(string text, int defaultBase, long fallback)
        {
            if (string.IsNullOrEmpty(text))
                return fallback;
            try
            {
                if (text.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
                {
                    long hex = Convert.ToInt64(text.Substring(2), 16);
                    return hex >= 0x80000000L && hex <= 0xFFFFFFFFL ? hex - 0x100000000L : hex;
                }
                return Convert.ToInt64(text, defaultBase);
            }
            catch (Exception e) when (e is FormatException || e is OverflowException || e is ArgumentException)
            {
                return fallback;
            }
        }

        private static string Unquote(string value)
        {
            return value == null ? "" : value.Trim('"');
        }

        private static string FirstWord(string text, out string rest)
        {
            text = text.Trim();
            int gap = text.IndexOf(' ');
            rest = gap < 0 ? "" : text.Substring(gap + 1).Trim();
            return gap < 0 ? text : text.Substring(0, gap);
        }

        private static bool IsOneOf(string text, params string[] words)
        {
            return words.Any(w => w.Equals(text, StringComparison.OrdinalIgnoreCase));
        }

        private static string ErrorText(string message)
        {
            return "ERROR(S):" + CrLf + message + CrLf;
        }

        private sealed class CommandError : Exception
        {
            public CommandError(string message) : base(message) { }
        }
    }
}
