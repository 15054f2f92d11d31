using SafetyDisplayConfigurator;
using SafetyDisplayConfigurator.ConfigBuilder.ETH;
using SolarDisplayConfiguratorBase;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using DALNOVAN.AppData;
using DALNOVAN.Config.Builder;
using DALNOVAN.Config.ExtConfig;
using DALNOVAN.IO;

namespace SolarDisplayConfigurator
{
    public partial class WizPageConfiguration : WizardPageBase
    {
        /// <summary>
        /// Payload data collected by the configuration wizard.
        /// </summary>
        private WizardData _wizardData;

        /// <summary>
        /// Controls the configuration process.
        /// </summary>
        private XC4Configurator _configurator;

        /// <summary>
        /// Index of the current display for which the configuration is to be transferred.
        /// </summary>
        private int _currentDisplayIndex;

        /// <summary>
        /// Displays whose transfer the user gave up on with Cancel. Read by ShowFinalWarning and
        /// cleared when a run finishes or the page becomes visible again.
        /// </summary>
        private List<DisplayDevice> _notConfiguredDisplays = new List<DisplayDevice>();

        /// <summary>
        /// Determines whether the opened window is to be closed automatically when the
        /// configuration process ended.
        /// </summary>
        private bool _closeAfterConfig;


        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="data">wizard data</param>
        /// <param name="stepName">name of wizard step</param>
        public WizPageConfiguration(WizardData data, string stepName)
            : base(stepName)
        {
            InitializeComponent();
            InitializeToolTip();

            // Read once at construction, so changing the setting while the page exists has no
            // effect on this instance.
            _closeAfterConfig = SafetyDisplayConfigurator.Properties.Settings.Default.autoCloseApp;
            _wizardData = data;
        }

        /// <summary>
        /// Initialization of controls tooltip.
        /// </summary>
        void InitializeToolTip()
        {
        }

        /// <summary>
        /// Visibility event handler.
        /// </summary>
        private void WizPageConfiguration_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible)
            {
                // Each time the page becomes visible the run starts again at the first display,
                // with no earlier skips remembered.
                _currentDisplayIndex = 0;
                _notConfiguredDisplays.Clear();

                progressBarConfig.Value = progressBarConfig.Minimum;
                labelProgress.Text = GetDisplayProgressMsg();

                // The "n of m" progress label only makes sense with more than one display.
                if (_wizardData.DisplayList.Count > 1)
                {
                    labelProgress.Visible = true;
                }
                else
                {
                    labelProgress.Visible = false;
                }
            }
        }

        /// <summary>
        /// Enables/disables the page controls
        /// </summary>
        private void EnableControls(bool enable)
        {
            EnableNavBtns(enable);
            buttonCancel.Enabled = enable;
        }

        /// <summary>
        /// Notification when the next button is pressed.
        /// </summary>
        public override bool DoNext()
        {
            // Starts the transfer asynchronously and returns false so the wizard does not move on;
            // the result arrives later through ConfigFinished.
            ConfigCurrentDisplay();
            return false;
        }

        /// <summary>
        /// Notification when the back button is pressed.
        /// </summary>
        public override bool DoPrev()
        {
            return base.DoPrev();
        }

        /// <summary>
        /// Sets the wizard data when the next page is to be shown.
        /// </summary>
        public override void UpdateWizardData()
        {
            base.UpdateWizardData();
        }

        /// <summary>
        /// Enables/disables all of the wizard navigation buttons.
        /// </summary>
        /// <param name="enable">Determines/receives state (enabled=true | disabled=false)</param>
        protected override void EnableNavBtns(bool enable)
        {
            base.EnableNavBtns(enable);
            // The base may disable or enable buttons as a group; after enabling, Next is forced on
            // so the user can start another transfer.
            if (enable)
            {
                // only these buttons may be enabled.
                buttonNext.Enabled = enable;
            }
        }

        /// <summary>
        /// Resets and starts the progress timer.
        /// </summary>
        private void StartTimer()
        {
            progressBarConfig.Value = progressBarConfig.Minimum;
            timerConfigProgress.Start();
        }

        /// <summary>
        /// Stops the progress timer and puts the progress bar to max. position.
        /// </summary>
        private void StopTimer()
        {
            timerConfigProgress.Stop();
            progressBarConfig.Value = progressBarConfig.Maximum;
        }

        /// <summary>
        /// Timer event handler.
        /// </summary>
        private void timerConfigProgress_Tick(object sender, EventArgs e)
        {
            // Polled every 500 ms on the UI thread while the configurator works on a pool thread.
            ConfigProgress(_configurator.SequCount, _configurator.CurSequ);
        }

        /// <summary>
        /// Sets the progress bar according to the specified progress parameters.
        /// </summary>
        /// <param name="sequCount">(0): unknown</param>
        /// <remarks>A zero number of sequences means "unknown".</remarks>
        private void ConfigProgress(int sequCount, int sequIndex)
        {
            int calcValue;

            // Example: with Maximum 100, sequIndex 3 and sequCount 8, the bar shows 100 * 3 / 8 =
            // 37 (integer division). The multiply runs before the divide so small ratios do not
            // truncate to 0.
            if (sequCount != 0)
            {
                // Sequence count must not be 0 to avoid division by zero.
                calcValue = progressBarConfig.Maximum * sequIndex / sequCount;
                // Clamped because Value outside Minimum..Maximum makes ProgressBar throw.
                if (calcValue < progressBarConfig.Minimum)
                {
                    calcValue = progressBarConfig.Minimum;
                }
                if (calcValue > progressBarConfig.Maximum)
                {
                    calcValue = progressBarConfig.Maximum;
                }
            }
            else
            {
                // the number of remaining sequences is unknown
                calcValue = progressBarConfig.Maximum;
            }
            progressBarConfig.Value = calcValue;
        }

        /// <summary>
        /// Initializes the configurator parameters for the current display.
        /// </summary>
        private void InitConfigurator()
        {
            // Only the default path is used; InitConfiguratorXC is not called from here.
            InitConfiguratorDefault();
        }

        /// <summary>
        /// Initialize the configurator with default settings.
        /// </summary>
        private void InitConfiguratorDefault()
        {
            List<string> cpuSettings = new List<string>();
            List<string> ethCmdList = new List<string>();

            // Load settings from configuration file if necessary
            if (_wizardData.ConfigMode == XCAConfigModeType.Archive)
            {
                // LoadConfigFile always assigns fresh lists, so a failed load leaves both lists
                // empty rather than null.
                LoadConfigFile(out cpuSettings, out ethCmdList);
            }

            // Generate settings command lists with predefined or user defined values from wizard.
            IXC4SettingsGenerator xc4CPUSettings;
            xc4CPUSettings = XCAFactory.createXC4CpuSettings(_wizardData, cpuSettings);

            xc4CPUSettings.Generate();
            _configurator.CpuCmdListGen = xc4CPUSettings;

            // The ETH module is optional.
            // The settings are collected for every module but are added only if the ethernet module is available.
            XC4EthSettingsGeneratorXCA xc4EthSettings;
            xc4EthSettings = new XC4EthSettingsGeneratorXCA(_wizardData, _wizardData.XC4GlobalParams.EthModuleParamHandler) { ExtCmdList = ethCmdList };

            // The ETH decision is taken from the first display only, and is applied to whichever
            // display is currently being configured.
            if (_wizardData.DisplayList[0] is EthDisplay)
            {
                xc4EthSettings.Generate();
                // An ETH generator with no commands is dropped so that no ETH transfer and no
                // "[ETH]" section in the settings file happen.
                _configurator.EthCmdListGen = xc4EthSettings.CmdList.Count > 0 ? xc4EthSettings : null;
            }
            else
            {
                _configurator.EthCmdListGen = null;  // no communication over ETH available.
            }
        }

        /// <summary>
        /// Initialize the configurator with default settings.
        /// </summary>
        private void InitConfiguratorXC()
        {
            List<string> cpuSettings = new List<string>();
            List<string> ethCmdList = new List<string>();

            // Load settings from configuration file if necessary
            if ((_wizardData.ConfigMode == XCAConfigModeType.Value) || (_wizardData.ConfigMode == XCAConfigModeType.Archive))
            {
                LoadConfigFile(out cpuSettings, out ethCmdList);
            }

            // Generate settings command lists with predefined or user defined values from wizard.

            if (_wizardData.ConfigMode != XCAConfigModeType.Archive)
            {
                IXC4SettingsGenerator xc4CPUSettings;
                xc4CPUSettings = XCAFactory.createXC4CpuSettings(_wizardData, cpuSettings);

                xc4CPUSettings.Generate();
                _configurator.CpuCmdListGen = xc4CPUSettings;
            }
            else
            {
                // In Archive mode the file's CPU lines are passed through as they are instead of
                // going through the generator.
                _configurator.CpuCmdListGen = new GenericCmdGen(cpuSettings);
            }

            // The ETH module is optional.
            // The settings are collected for every module but are added only if the ethernet module is available.
            XC4EthSettingsGeneratorXCA xc4EthSettings;
            xc4EthSettings = new XC4EthSettingsGeneratorXCA(_wizardData, _wizardData.XC4GlobalParams.EthModuleParamHandler) { ExtCmdList = ethCmdList };

            if (_wizardData.DisplayList[0] is EthDisplay)
            {
                xc4EthSettings.Generate();
                _configurator.EthCmdListGen = xc4EthSettings.CmdList.Count > 0 ? xc4EthSettings : null;
            }
            else
            {
                _configurator.EthCmdListGen = null;  // no communication over ETH available.
            }
        }

        /// <summary>
        /// Creates a new configurator instance with com-channel parameters from the
        /// specified display.
        /// </summary>
        /// <param name="display">display</param>
        private void CreateConfigurator(DisplayDevice display)
        {
            if (display == null)
            {
                throw new ArgumentNullException("display");
            }

            // The old instance is unhooked before disposal so that a late ConfigFinished from it
            // cannot drive this page again.
            if (_configurator != null)
            {
                _configurator.ConfigFinished -= HandleConfiguratorConfigFinished;
                _configurator.Dispose();
            }

            _configurator = new XC4Configurator(display.GetComChannel(ComMode.Cpu),
                                                display.GetComChannel(ComMode.Eth));
            _configurator.ConfigFinished += HandleConfiguratorConfigFinished;
        }

        /// <summary>
        /// Configures the current display.
        /// </summary>
        /// <returns>false: end of config sequence reached
        ///          true: configuration successfully started/continued</returns>
        private bool ConfigCurrentDisplay()
        {
            // Reached after the last display, so callers treat false as the end of the run.
            if (_currentDisplayIndex >= _wizardData.DisplayList.Count)
            {
                return false;    // nothing to do
            }

            labelProgress.Text = GetDisplayProgressMsg();

            // Controls stay disabled until ConfigFinished so the user cannot start a second
            // transfer on top of this one.
            EnableControls(enable: false);
            CreateConfigurator(_wizardData.DisplayList[_currentDisplayIndex]);
            try
            {
                InitConfigurator();
            }
            catch (InvalidOperationException ex)
            {
                // The settings classes refuse a definition the option cannot build; nothing is
                // sent and the user can go back and change the lines. True, so that no caller
                // takes it for the end of the run.
                EnableControls(enable: true);
                MessageBox.Show(_rmMessage.GetString("strErrUserDisplay") + "\r\n" + ex.Message, _rmMessage.GetString("strAppName"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return true;
            }
            StartTimer();

            // Start configuration process in thread pool and return control immediately.
            ThreadPool.QueueUserWorkItem(state => _configurator.StartConfig());
            return true;
        }

        /// <summary>
        /// Eventhandler for Configurator.ConfigFinished event
        /// </summary>
        private void HandleConfiguratorConfigFinished(object sender, EventArgs e)
        {
            // controls from main thread must be accessed in main thread!
            if (InvokeRequired)
            {
                // Invoke is synchronous, so the worker thread waits until the UI-thread handling
                // below has finished.
                XC4ConfigFinishedEventHandler eh = new XC4ConfigFinishedEventHandler(HandleConfiguratorConfigFinished);
                Invoke(eh, new object[] { sender, e });
                return;
            }

            EnableControls(enable: true);
            StopTimer();

            // Written for both success and failure, and before the result is checked.
            StoreSettings();  // Put in separate file, just to show successful transmission.

            // ContinueConfiguration is deferred to a timer tick so that message boxes and the next
            // transfer are not started from inside the ConfigFinished call chain.
            timerContinueConfig.Start();                        // jump back from thread context.
        }

        /// <summary>
        /// Timer event handler.
        /// </summary>
        private void timerContinueConfig_Tick(object sender, EventArgs e)
        {
            // Stopped first so the one-shot continuation cannot run twice.
            timerContinueConfig.Stop();
            ContinueConfiguration();
        }

        /// <summary>
        /// Continue configuration with next display.
        /// </summary>
        private void ContinueConfiguration()
        {
            string message;

            if (CheckConfigResult(out message))
            {
                // On success it moves to the next display. When none is left it reports the result
                // and resets the state for a possible rerun.
                _currentDisplayIndex += 1;
                if (!ConfigCurrentDisplay())
                {
                    // last configuration step
                    if (_notConfiguredDisplays.Count == 0)
                    {
                        MessageBox.Show(message, _rmMessage.GetString("strAppName"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    else
                    {
                        ShowFinalWarning();
                    }

                    _currentDisplayIndex = 0;
                    _notConfiguredDisplays.Clear();
                    if (_closeAfterConfig)
                    {
                        this.Close();
                    }
                }
            }
            else
            {
                // Adds the COM port or IP so the user knows which display failed.
                message = message + "\r\n" + GetDisplayIdentifier(_wizardData.DisplayList[_currentDisplayIndex]);
                DialogResult res = MessageBox.Show(message, _rmMessage.GetString("strAppName"), MessageBoxButtons.RetryCancel, MessageBoxIcon.Error);
                if (res == DialogResult.Cancel)
                {
                    // Cancel skips this display and records it; Retry runs the same index again
                    // with a new configurator.
                    _notConfiguredDisplays.Add(_wizardData.DisplayList[_currentDisplayIndex]);
                    _currentDisplayIndex += 1;
                    if (!ConfigCurrentDisplay())
                    {
                        // last configuration step
                        ShowFinalWarning();
                        _currentDisplayIndex = 0;
                        _notConfiguredDisplays.Clear();
                        if (_closeAfterConfig)
                        {
                            this.Close();
                        }
                    }
                }
                else if (res == DialogResult.Retry)
                {
                    ConfigCurrentDisplay();
                }
            }
        }

        /// <summary>
        /// Returns a detailed error in case of config failure for message display.
        /// </summary>
        /// <param name="errList">List of communication errors</param>
        public static string GetConfigError(List<XC4ConfigError> errList)
        {
            if (errList == null)
            {
                throw new ArgumentNullException("errList");
            }

            // Only the first error decides the message. Timeout errors get their own text, and
            // everything else, including an empty list, gets the generic text.
            if (errList.Count > 0 && errList[0].ErrCode == XC4ConfigErrCode.RxTimeOut)
            {
                return _rmMessage.GetString("strErrDisplayNotResponding");
            }
            else
            {
                return _rmMessage.GetString("strErrTransmitSettingsFailed");
            }
        }

        /// <summary>
        /// Prepares a message for the display system.
        /// </summary>
        /// <param name="msg">result message</param>
        /// <returns>true if the configuration of the display system was successful;
        ///          false otherwise</returns>
        private bool CheckConfigResult(out string msg)
        {
            XC4ConfigResult result = _configurator.ConfigResult;

            if (result == XC4ConfigResult.Success)
            {
                msg = _rmMessage.GetString("strErrTransmitSettingsSuccess");
                // For virtually detected displays, the path of the settings file is added to the
                // success message.
                if (_wizardData.DisplayList[_currentDisplayIndex].Detection == DispDetectionType.Virtual)
                {   // If virtual detection then append address of settings file
                    msg += "\r\n" + string.Format(_rmMessage.GetString("strConfigFile"), WizardData.SETTINGS_FILE_PATH);
                }
                return true;
            }
            else if (result == XC4ConfigResult.ConfigFailed)
            {
                List<XC4ConfigError> errList = new List<XC4ConfigError>();

                // CPU errors come first, so the error at index 0 for GetConfigError is a CPU error
                // whenever there is one.
                errList.AddRange(_configurator.CpuErrList);
                errList.AddRange(_configurator.EthErrList);
                DataExporter.StoreConfigError(WizardData.ERR_LOG_FILE_PATH, errList);

                msg = GetConfigError(errList);
                return false;
            }
            else if (result == XC4ConfigResult.StartFailed)
            {
                msg = _rmMessage.GetString("strErrDispConnect");
                return false;
            }
            else
            {
                // Any other result, for example a run still in progress, is not expected once
                // ConfigFinished has fired.
                throw new InvalidOperationException("configResult");
            }
        }

        /// <summary>
        /// Displays a final warning if one or more displays were not configured.
        /// </summary>
        private void ShowFinalWarning()
        {
            string msg;
            // Uses the plural or singular heading, then one identifier line per skipped display.
            if (_notConfiguredDisplays.Count > 1)
            {
                msg = _rmMessage.GetString("strErrConfigDisplays");
            }
            else
            {
                msg = _rmMessage.GetString("strErrConfigDisplay");
            }
            foreach (DisplayDevice disp in _notConfiguredDisplays)
            {
                msg += "\r\n";
                msg += GetDisplayIdentifier(disp);
            }

            MessageBox.Show(msg, _rmMessage.GetString("strAppName"), MessageBoxButtons.OK,
                 MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Store settings to file
        /// </summary>
        private void StoreSettings()
        {
            List<string> settingsList = new List<string>();

            if (_configurator.CpuCmdListGen != null)
            {
                // Each non-empty list is written under a "[CPU]" or "[ETH]" header, with CPU
                // always first.
                AddToSettingsFileList(settingsList, _configurator.CpuCmdListGen.CmdList, "[CPU]");
            }

            if (_configurator.EthCmdListGen != null)
            {
                AddToSettingsFileList(settingsList, _configurator.EthCmdListGen.CmdList, "[ETH]");
            }

            DataExporter.StoreStringList(WizardData.SETTINGS_FILE_PATH, settingsList);
        }

        /// <summary>
        /// Adds the specified command list to the list of settings to be saved later.
        /// </summary>
        /// <param name="settingsList">command list for serial config file</param>
        /// <param name="cmdList">command list to be added</param>
        /// <param name="section">\"[CPU]\" or \"[ETH]\""</param>
        private void AddToSettingsFileList(List<string> settingsList, List<string> cmdList, string section)
        {
            if (settingsList == null)
            {
                throw new ArgumentNullException("settingsList");
            }
            // An empty list also writes no section header.
            if ((cmdList == null) || (cmdList.Count == 0))
            {
                return;
            }

            settingsList.Add(section);
            settingsList.AddRange(cmdList);
        }

        private void AddToSettingsFileList(List<string> settingsList, List<ComSourceItem> cmdList, string section)
        {
            if (settingsList == null)
            {
                throw new ArgumentNullException("settingsList");
            }
            if ((cmdList == null) || (cmdList.Count == 0))
            {
                return;
            }

            settingsList.Add(section);
            foreach (ComSourceItem item in cmdList)
            {
                settingsList.Add(item.Content);
            }
        }

        /// <summary>
        /// Loads the configuration file according to the specified display type.
        /// </summary>
        /// <param name="cpuCmdList">command list for CPU modules</param>
        /// <param name="ethCmdList">command list for ETH modules</param>
        /// <returns>true if the file was loaded; false otherwise</returns>
        private bool LoadConfigFile(out List<string> cpuCmdList, out List<string> ethCmdList)
        {
            cpuCmdList = new List<string>();
            ethCmdList = new List<string>();

            // The settings file is named after the board id with a ".soc" extension and is looked
            // up next to the executable.
            string file = _wizardData.DisplayType.XCBoardId + ".soc";
            string path = Path.Combine(Application.StartupPath, file);

            SettingsFileParser parser = new SettingsFileParser();
            try
            {
                string[] content = File.ReadAllLines(path);
                parser.Parse(content);
            }
            catch (SettingsFileParserException ex)
            {
                // Only a missing-section parse error is reported to the user. Other parser errors
                // fall through and still copy whatever the parser collected.
                if (ex.Err == SettingsFileParserErr.NoSection)
                {
                    MessageBox.Show(string.Format(_rmMessage.GetString("strErrFileContent"), path), _rmMessage.GetString("strAppName"),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Any other failure, such as a missing or unreadable file, is reported to the user
                // and both lists stay empty.
                MessageBox.Show(string.Format(_rmMessage.GetString("strErrFileContent"), path) + "\r\n" + ex.Message, _rmMessage.GetString("strAppName"),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            cpuCmdList.AddRange(parser.CpuCmdList);
            ethCmdList.AddRange(parser.EthCmdList);
            return true;
        }

        /// <summary>
        /// Gets the text for the display prpgress string.
        /// </summary>
        private string GetDisplayProgressMsg()
        {
            int displayCount;

            // The index is zero-based but the text is one-based. Example: index 0 of 3 shows 1 of
            // 3.
            displayCount = _currentDisplayIndex + 1;
            return string.Format(_rmMessage.GetString("strMsgConfigDispProgress"), displayCount, _wizardData.DisplayList.Count);
        }

        /// <summary>
        /// Gets the string representation of the com port or of the IP address.
        /// </summary>
        private string GetDisplayIdentifier(DisplayDevice display)
        {
            if (display is EthDisplay)
            {
                return "IP: " + (display as EthDisplay).IpAdr;
            }
            else if (display is SerialDisplay)
            {
                return "COM-Port: " + (display as SerialDisplay).ComPort;
            }

            // Returns an empty identifier for display types that are neither ETH nor serial.
            return "";
        }

        /// <summary>
        /// Resource clean-up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The configurator is not owned by components, so it has to be disposed here
            // separately.
            if (disposing && (_configurator != null))
            {
                _configurator.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
