/*
 * Sorts the lines of a settings file into CPU and ETH command lists according to "[CPU]" and
 * "[ETH]" section headers. Parse must succeed before the lists are read. It clears both lists,
 * fills them, and throws SettingsFileParserException carrying an error code when either list ends
 * up empty.
 */
using System;
using System.Collections.Generic;

namespace DALNOVAN.Config.ExtConfig
{
    /// <summary>
    /// Carries the SettingsFileParserErr code that tells why parsing failed.
    /// </summary>
    class SettingsFileParserException : System.Exception
    {
        private SettingsFileParserErr _err;

        public SettingsFileParserErr Err
        {
            get { return _err; }
        }

        public SettingsFileParserException(SettingsFileParserErr err)
        {
            _err = err;
        }
    }

    class SettingsFileParser
    {
        public List<string> CpuCmdList { get; private set; }
        public List<string> EthCmdList { get; private set; }

        public const string CPU_SECTION = "[CPU]";
        public const string ETH_SECTION = "[ETH]";

        private const char SECTION_BEGIN = '[';
        private const char SECTION_END = ']';

        private enum Section
        {
            Cpu,
            Eth,
            None
        };

        /// <summary>
        /// Section that receives command lines; it starts as None and keeps its value between Parse
        /// calls.
        /// </summary>
        private Section _section = Section.None;

        public SettingsFileParser()
        {
            CpuCmdList = new List<string>();
            EthCmdList = new List<string>();
        }

        public void Parse(string[] settings)
        {
            if (settings == null)
            {
                throw new ArgumentNullException("settings");
            }

            CpuCmdList.Clear();
            EthCmdList.Clear();

            string item;

            foreach (string s in settings)
            {
                // Lines are trimmed, so indentation does not matter and blank lines are skipped.
                item = s.Trim();
                if (item == "")
                {
                    continue;
                }
                // Any line starting with "[" is a header. It must match a section name exactly,
                // case included; any other header switches to None, so the lines under it are
                // dropped.
                if (item[0] == SECTION_BEGIN)
                {
                    if (item == CPU_SECTION)
                    {
                        _section = Section.Cpu;
                    }
                    else if (item == ETH_SECTION)
                    {
                        _section = Section.Eth;
                    }
                    else
                    {
                        _section = Section.None;
                    }
                    continue;
                }
                AddItemToCmdList(item);
            }

            if (CpuCmdList.Count == 0 && EthCmdList.Count == 0)
            {
                throw new SettingsFileParserException(SettingsFileParserErr.NoSection);
            }
            if (CpuCmdList.Count == 0)
            {
                throw new SettingsFileParserException(SettingsFileParserErr.NoCpuSection);
            }
            if (EthCmdList.Count == 0)
            {
                throw new SettingsFileParserException(SettingsFileParserErr.NoEthSection);
            }
        }

        private void AddItemToCmdList(string item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            if (item == "")
            {
                return;
            }

            // Duplicate lines are kept in order; lines in the None section are discarded.
            switch (_section)
            {
                case Section.Cpu:
                    {
                        this.CpuCmdList.Add(item);
                        break;
                    }
                case Section.Eth:
                    {
                        this.EthCmdList.Add(item);
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }
    }
}
