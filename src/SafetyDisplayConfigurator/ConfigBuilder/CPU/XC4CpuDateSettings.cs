/*
 * Produces the command that sets the CPU date, wrapped in ComSourceItems with a configurable
 * delay. With the parameterless constructor, the current date is read at each Generate call; the
 * other constructor fixes the date passed in.
 */
using System;
using System.Collections.Generic;
using DALNOVAN.CmdInterface;
using DALNOVAN.CmdInterface.CPU;
using DALNOVAN.Config.Builder;
using DALNOVAN.IO;

namespace SafetyDisplayConfigurator.ConfigBuilder.CPU
{
    /// <summary>
    /// sets the cpu date
    /// </summary>
    internal class XC4CpuDateSettings : IXC4SettingsGenerator
    {
        public XC4CpuDateSettings(DateTime date)
        {
            _date = date;
            _extDate = true;
        }

        /// <summary>
        /// sets current date
        /// </summary>
        public XC4CpuDateSettings()
        {
        }

        /// <summary>
        /// Negative values throw ArgumentOutOfRangeException, and the default is 0. The value is
        /// passed to ItemList along with the commands.
        /// </summary>
        public int Delay
        {
            get
            {
                return _delay;
            }
            set
            {
                if (value < 0)
                    throw new ArgumentOutOfRangeException("value < 0");
                _delay = value;
            }
        }

        private DateTime _date;
        /// <summary>
        /// True only when a date was passed to the constructor; otherwise Generate overwrites _date
        /// with DateTime.Now.
        /// </summary>
        private Boolean _extDate;
        private List<ComSourceItem> _cmdList = new List<ComSourceItem>();
        private int _delay;

        public List<ComSourceItem> CmdList
        {
            get
            {
                return _cmdList;
            }
        }

        /// <summary>
        /// Clears the earlier result, so each call yields just the commands for one date.
        /// </summary>
        public void Generate()
        {
            _cmdList.Clear();
            var cmdList = new List<String>();

            if (_extDate == false)
                _date = DateTime.Now;

            XC4UserParamBuilder.SetDate(XC4CpuCmdList.FormatDate(_date), cmdList);

			_cmdList.AddRange(ComSourceItemBuilder.ItemList(cmdList, Delay));
        }
    }
}
