using System;
using System.Collections.Generic;
using DALNOVAN.CmdInterface;
using DALNOVAN.CmdInterface.CPU;
using DALNOVAN.Config.Builder;
using DALNOVAN.IO;
using SafetyDisplayConfigurator;


namespace SafetyDisplayConfigurator.ConfigBuilder.CPU
{
    /// <summary>
    /// CPU Setup for the DALNOVAN time
    /// </summary>
    [CLSCompliant(false)]
    class XC4CpuTimeSettings : IXC4SettingsGenerator
    {
        DateTime _time;
        bool _extTime;
        /// <summary>
        /// Delay starts at zero and is passed to every generated command item.
        /// </summary>
        int _delay = 0;

        private List<ComSourceItem> _cmdList = new List<ComSourceItem>();

        /// <summary>
        /// A given time is sent as is; without one, Generate takes the current clock on each call.
        /// </summary>
        public XC4CpuTimeSettings(DateTime time)
        {
            _time = time;
            _extTime = true;
        }

        public XC4CpuTimeSettings()
        {
           
        }
        /// <summary>
        /// Delay between the Commands
        /// </summary> 
        public int Delay
        {
            get { return _delay; }
            set
            {
                if (value < 0)
                    throw new ArgumentOutOfRangeException("value < 0");

                _delay = value;
            }
        }

        /// <summary>
        /// Holt die Liste der Kommandostrings, die zu Setup der Zielkarte notwendig sind
        /// </summary>
        public List<ComSourceItem> CmdList
        {
            get { return _cmdList; }
        }

        /// <summary>
        /// Generates the CPU settings
        /// </summary>
        public void Generate()
        {
            _cmdList.Clear();

            List<string> cmdList = new List<string>();

            // The current time is read at generation so the sent time is as close as possible to
            // the send.
            if (!_extTime)
            {
                _time = DateTime.Now;
            }

            // add offset to time
            int offset = SafetyDisplayConfigurator.Properties.Settings.Default.timeOffset;
            // The offset is applied to a copy, so the stored time keeps its value.
            DateTime sendTime = _time + new TimeSpan(0, 0, offset);


            XC4UserParamBuilder.SetTime(XC4CpuCmdList.FormatTime(sendTime), cmdList);

            _cmdList.AddRange(ComSourceItemBuilder.ItemList(cmdList, Delay));
        }

      
    }
}
