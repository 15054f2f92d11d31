// Stand-in for the XCA display (XC4 CPU board + Ethernet module), for tests and tries on this
// machine; not the device's firmware.
//
// ParamStore: the display's parameters, seeded from a plain text file and written back to it.
//
// File format, one parameter a line:   <name> <value>
//   - the name is the program's full parameter name; its prefix says where it lives:
//       "Sys."  admin parameter of the CPU board  (read with `Sys .<rest>`, e.g. Sys.IdNumber)
//       "Eth."  parameter of the Ethernet module  (its own `Get` / `Set`, e.g. Eth.System.IpAddr)
//       other   user parameter of the CPU board   (`Get` / `Set`, e.g. DALNOVAN.Out.StandbyTs)
//   - the value is the rest of the line, leading and trailing blanks dropped, stored as the device
//     keeps it (strings in double quotes, e.g. "" or "r12"); a name alone means an empty value.
//   - blank lines and lines starting with '#' are comments; a name given twice keeps its last value.
// The store holds a working copy (what Get returns and Set changes) and a saved copy (the flash):
// Save copies working -> saved for some sections and rewrites the file (comments and order kept);
// Reload copies saved -> working (the board or module restarting).

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace DisplayStandIn
{
    internal enum Section { User, Admin, Eth }

    internal sealed class ParamStore
    {
        private readonly string _path;
        private readonly List<string> _lines = new List<string>();
        private readonly Dictionary<string, string> _working = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, string> _saved = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly List<string> _order = new List<string>();

        /// <summary>Reads the file; a null path gives an empty store that is never written.</summary>
        public ParamStore(string path)
        {
            _path = path;
            if (path == null)
                return;

            foreach (string raw in File.ReadAllLines(path))
            {
                _lines.Add(raw);
                string name, value;
                if (TryParseLine(raw, out name, out value))
                    Put(_saved, name, value);
            }
            foreach (string name in _order)
                _working[name] = _saved[name];
        }

        public static Section SectionOf(string name)
        {
            if (name.StartsWith("Sys.", StringComparison.OrdinalIgnoreCase))
                return Section.Admin;
            if (name.StartsWith("Eth.", StringComparison.OrdinalIgnoreCase))
                return Section.Eth;
            return Section.User;
        }

        /// <summary>Working value of a parameter of the given section; false if there is none.</summary>
        public bool TryGet(Section section, string name, out string value)
        {
            value = null;
            return SectionOf(name) == section && _working.TryGetValue(name, out value);
        }

        /// <summary>Changes a working value; false if the section has no such parameter.</summary>
        public bool TrySet(Section section, string name, string value)
        {
            if (SectionOf(name) != section || !_working.ContainsKey(name))
                return false;
            _working[name] = value;
            return true;
        }

        /// <summary>Working value of any parameter, or null.</summary>
        public string Get(string name)
        {
            string value;
            return _working.TryGetValue(name, out value) ? value : null;
        }

        /// <summary>Sets a working value, adding the parameter if it is new (not a device command).</summary>
        public void Put(string name, string value)
        {
            Put(_working, name, value);
        }

        /// <summary>Copies the working values of the sections to the saved copy and writes the file.</summary>
        public void Save(params Section[] sections)
        {
            foreach (string name in _order.Where(n => sections.Contains(SectionOf(n)) && _working.ContainsKey(n)))
                _saved[name] = _working[name];
            Write();
        }

        /// <summary>Sets the working values of the sections back to the saved copy.</summary>
        public void Reload(params Section[] sections)
        {
            foreach (string name in _order.Where(n => sections.Contains(SectionOf(n))))
            {
                string value;
                if (_saved.TryGetValue(name, out value))
                    _working[name] = value;
                else
                    _working.Remove(name);
            }
        }

        private void Put(Dictionary<string, string> values, string name, string value)
        {
            if (!_working.ContainsKey(name) && !_saved.ContainsKey(name))
                _order.Add(name);
            values[name] = value;
        }

        private void Write()
        {
            if (_path == null)
                return;

            var output = new List<string>();
            var written = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (string raw in _lines)
            {
                string name, value;
                if (TryParseLine(raw, out name, out value) && _saved.ContainsKey(name))
                {
                    output.Add(FormatLine(name, _saved[name]));
                    written.Add(name);
                }
                else
                {
                    output.Add(raw);
                }
            }
            foreach (string name in _order.Where(n => _saved.ContainsKey(n) && !written.Contains(n)))
            {
                output.Add(FormatLine(name, _saved[name]));
                _lines.Add(FormatLine(name, _saved[name]));
            }
            File.WriteAllLines(_path, output);
        }

        private static string FormatLine(string name, string value)
        {
            return value.Length == 0 ? name : name + " " + value;
        }

        private static bool TryParseLine(string raw, out string name, out string value)
        {
            name = value = null;
            string line = raw.Trim();
            if (line.Length == 0 || line[0] == '#')
                return false;

            int gap = line.IndexOfAny(new[] { ' ', '\t' });
            name = gap < 0 ? line : line.Substring(0, gap);
            value = gap < 0 ? "" : line.Substring(gap).Trim();
            return true;
        }
    }
}
