/*
 * Finds displays on serial ports, lets the user pick one or more, and on Next checks the pick and
 * rebuilds the rest of the wizard's page chain. When the page becomes visible, StartScan runs the
 * scanner's Scan on a thread-pool thread, a UI timer polls the scanner's counters for the progress
 * bar, and ScanFinished is marshalled back to the UI thread to fill the list. Selected rows are
 * kept in _selectedDisplays and shown with image 1, unselected rows with image 0. UpdateWizardData
 * copies the selection into WizardData, and DoNext then validates it and installs the next pages.
 * The internal static helpers take the list view and selection as parameters, so they hold no page
 * state of their own.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO.Ports;
using SolarDisplayConfiguratorBase;
using SafetyDisplayConfigurator;
using SafetyDisplayConfigurator.Communication;
using DALNOVAN.Evaluation;
using DALNOVAN.CmdInterface;
using DALNOVAN.IO;
using DALNOVAN.AppData;

namespace SolarDisplayConfigurator
{
    public class WizPageSearchCom : WizardPageBase
    {
        /// <summary>
        /// Shared wizard state: this page writes DisplayList and XC4GlobalParams and reads
        /// ConfigMode, VirtualDisplay, RelayDevice and DisplayType.
        /// </summary>
        private WizardData _wizardData;


        #region OnlineSearch part

        private SerialXC4Scanner _scanner;
        /// <summary>
        /// Set while a scan runs; EnableNavBtns uses it to keep Back disabled until ScanFinished
        /// clears it.
        /// </summary>
        private bool _scanInProgress = false;
        private delegate void AsyncScanCaller(string[] scanPorts);
        /// <summary>
        /// Sorted port names from the last refresh; GetScanPorts reorders this array, so
        /// updateComPortNames must run first.
        /// </summary>
        private string[] _portNameList;
        /// <summary>
        /// False in Brightness and Configuration modes; otherwise taken from the application
        /// setting on each show.
        /// </summary>
        private bool _multiSelect;

        /// <summary>
        /// Port the scan begins with; it is replaced by the first existing port whenever this one
        /// is not in _portNameList.
        /// </summary>
        private string _startPort = "COM1";

        /// <summary>
        /// List index of the virtual display row, or -1 when no virtual row was added.
        /// </summary>
        private int _indexVirtualDisp = -1;

        /// <summary>
        /// Rows currently chosen, in the order they were chosen; UpdateDisplayList keeps this
        /// order, so the first entry becomes DisplayList[0].
        /// </summary>
        private List<ListViewItem> _selectedDisplays = new List<ListViewItem>();
        private List<SerialDisplay> _detectedDisplays = new List<SerialDisplay>();

        private UserSettings _usrSettings = new UserSettings();

        /// <summary>
        /// The order of the two images matters: image index 0 marks an unselected row and index 1 a
        /// selected row.
        /// </summary>
        public WizPageSearchCom(WizardData data, string stepName)
            : base(stepName)
        {
            this.InitializeComponent();
            this.InitializeToolTip();
            _wizardData = data;

            // create image list for listView
            listViewDevices.SmallImageList = new ImageList();
            listViewDevices.SmallImageList.Images.Add(SafetyDisplayConfigurator.Properties.Resources.IconIpAdrNotChecked);
            listViewDevices.SmallImageList.Images.Add(SafetyDisplayConfigurator.Properties.Resources.IconIpAdrChecked);

            // start scan only with xc1 and dalnovan (not with serial tfc controllers)
            string[] scanIpac = new string[] { "1", "4" };
            _scanner = new SerialXC4Scanner(scanIpac);
            // The scanner raises ScanFinished from the scan thread, so the handler marshals itself
            // to the UI thread.
            _scanner.ScanFinished += _scanner_ScanFinished;
        }

        private void InitializeToolTip()
        {
            toolTip.SetToolTip(this.listViewDevices, _rmMessage.GetString("strToolTipDeviceList"));
            toolTip.SetToolTip(this.buttonSearchDisplay, _rmMessage.GetString("strToolTipSearchDisplayCom"));
            toolTip.SetToolTip(this.checkBoxAbortAfterFirstFinding, _rmMessage.GetString("strToolTipAbortComSearch"));
            toolTip.SetToolTip(this.comboBoxComPort, _rmMessage.GetString("strToolTipSearchDisplayStartCom"));
            toolTip.SetToolTip(this.checkBoxVirtualDisplay, _rmMessage.GetString("strToolTipVirtualDisplay"));
        }

        /// <summary>
        /// Runs on both show and hide; only showing the page triggers a new scan.
        /// </summary>
        private void WizPageSearchCom_VisibleChanged(object sender, EventArgs e)
        {
            if (this.Visible == true)
            {
                _startPort = _usrSettings.StartComPort;

                if ((_wizardData.ConfigMode == XCAConfigModeType.Brightness) ||
                    (_wizardData.ConfigMode == XCAConfigModeType.Configuration))
                {
                    _multiSelect = false;
                }
                else
                {
                    _multiSelect = SafetyDisplayConfigurator.Properties.Settings.Default.multiSerDisp;
                }
                // Multi-select always scans every port; single-select uses the saved user choice.
                // Setting the check box also fires its CheckedChanged handler, which writes the
                // same value back to the scanner.
                _scanner.AbortAfterFirstFinding = _multiSelect ? false : _usrSettings.AbortComPortSearch;
                checkBoxAbortAfterFirstFinding.Checked = _scanner.AbortAfterFirstFinding;

                updateComPortNames();
                StartScan(GetScanPorts(ref _startPort));
            }
        }

        /// <summary>
        /// Re-reads the system's port list. GetScanPorts is called here only for its side effect on
        /// _startPort, so that SelectedItem names a port that exists.
        /// </summary>
        private void updateComPortNames()
        {
            _portNameList = SerialPort.GetPortNames();
            Array.Sort(_portNameList, new ComPortComparer());
            GetScanPorts(ref _startPort);
            comboBoxComPort.Items.Clear();
            comboBoxComPort.Items.AddRange(_portNameList);
            comboBoxComPort.SelectedItem = _startPort;
        }

        /// <summary>
        /// Runs on the UI thread after the hop through Invoke, because it touches controls and the
        /// lists shared with the click handlers.
        /// </summary>
        private void _scanner_ScanFinished(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                SerialXC4Scanner.FinishedEventHandler d = new SerialXC4Scanner.FinishedEventHandler(_scanner_ScanFinished);
                this.Invoke(d, new object[] { sender, e });
            }
            else
            {
                _scanInProgress = false;
                timerScanProgress.Stop();
                progressBarScan.Value = progressBarScan.Maximum;
                // This enables Next before any auto-selection, so EnableNavBtns is called again
                // below once the selection is final.
                EnableControls(true);
                XC4VersionParser vpar = new XC4VersionParser();
                foreach (SerialXC4ScannerData dalnovan in _scanner.FoundDALNOVAN)
                {
                    // A found device is listed only when its version string parses; any other
                    // device is dropped silently.
                    if (vpar.ParseCpuVer(dalnovan.Version) == true)
                    {
                        SerialDisplay dev = new SerialDisplay(vpar.VersionCpu, dalnovan.ComPort, dalnovan.Baudrate, dalnovan.AmbientEnabled, DispDetectionType.Scanned);
                        _detectedDisplays.Add(dev);
                        AddDeviceToListView(dev);
                    }
                }
                // The virtual row is added after the scanned rows, so its index equals the scanned
                // count.
                AddVirtualDisplay();
                AutoSelectDisplay(listViewDevices, _selectedDisplays, _multiSelect);
                EnableNavBtns(true);
                DataExporter.StoreStringList(WizardData.SER_SCANNER_LOG_FILE_PATH, _scanner.LogMsg);
            }
        }

        /// <summary>
        /// Clears all earlier results before the scan starts; the controls stay disabled until
        /// ScanFinished re-enables them.
        /// </summary>
        private void StartScan(String[] scanPorts)
        {
            _scanInProgress = true;
            EnableControls(false);
            listViewDevices.Items.Clear();
            _detectedDisplays.Clear();
            _selectedDisplays.Clear();

            progressBarScan.Value = progressBarScan.Minimum;
            timerScanProgress.Start();
            AsyncScanCaller caller = new AsyncScanCaller(_scanner.Scan);
            // The caller delegate is passed as state so AsyncScanDone can end the same call.
            caller.BeginInvoke(scanPorts, new AsyncCallback(AsyncScanDone), caller);
        }

        /// <summary>
        /// Runs on the pool thread when Scan returns; EndInvoke completes the async call and
        /// rethrows any exception Scan threw on that thread.
        /// </summary>
        private void AsyncScanDone(IAsyncResult ar)
        {
            AsyncScanCaller caller = (AsyncScanCaller)ar.AsyncState;
            caller.EndInvoke(ar);
        }

        /// <summary>
        /// The abort button is not in this list, so it stays usable while a scan runs.
        /// </summary>
        private void EnableControls(bool enable)
        {
            EnableNavBtns(enable);
            buttonCancel.Enabled = enable;
            buttonSearchDisplay.Enabled = enable;
            checkBoxAbortAfterFirstFinding.Enabled = enable;
            comboBoxComPort.Enabled = enable;
            checkBoxVirtualDisplay.Enabled = enable;
        }

        private void AddDeviceToListView(SerialDisplay serDisplay)
        {
            // Columns are port, baud rate and version; the new row starts with image 0
            // (unselected).
            ListViewItem item = listViewDevices.Items.Add(serDisplay.ComPort, 0);
            int index = listViewDevices.Items.Count - 1;
            listViewDevices.Items[index].SubItems.Add(serDisplay.BaudRate.ToString());
            listViewDevices.Items[index].SubItems.Add(serDisplay.Version);
            // UpdateDisplayList later reads the device from this Tag.
            item.Tag = serDisplay;
        }


        /// <summary>
        /// A lone row is selected when nothing is selected yet, in either mode. With several rows,
        /// only multi-select mode adds every row that is not yet selected; for example, with 3 rows
        /// and 1 already chosen, the other 2 are added. Single-select with several rows changes
        /// nothing.
        /// </summary>
        internal static void AutoSelectDisplay(ListView listViewDevices, List<ListViewItem> selectedDisplays, bool multiSelect)
        {
            if ((listViewDevices.Items.Count == 1) && (selectedDisplays.Count == 0))
            {
                // auto select the only device for xml export
                listViewDevices.Items[0].ImageIndex = 1;
                selectedDisplays.Add(listViewDevices.Items[0]);
            }
            else
            {
                if (multiSelect == true)
                {
                    foreach (ListViewItem deviceItem in listViewDevices.Items)
                    {
                        ListViewItem selection = selectedDisplays.Find(
                            delegate(ListViewItem selected) { return (deviceItem == selected); });
                        if (selection == null)
                        {
                            deviceItem.ImageIndex = 1;
                            selectedDisplays.Add(deviceItem);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Records the index before adding the row, so it points at the appended virtual row.
        /// </summary>
        private void AddVirtualDisplay()
        {
            _indexVirtualDisp = -1;
            if (checkBoxVirtualDisplay.Checked == true)
            {
                _indexVirtualDisp = listViewDevices.Items.Count;
                SerialDisplay vdisp = _wizardData.VirtualDisplay as SerialDisplay;
                _detectedDisplays.Add(vdisp);
                if (vdisp != null)
                {
                    AddDeviceToListView(vdisp);
                }
            }
        }

        /// <summary>
        /// The port list is refreshed first, so ports attached since the page was shown are scanned
        /// too.
        /// </summary>
        private void buttonSearchDisplay_Click(object sender, EventArgs e)
        {
            if (comboBoxComPort.SelectedItem == null)
            {
                MessageBox.Show(_rmMessage.GetString("strMissingComPort"),
                    _rmMessage.GetString("strAppName"),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                _startPort = comboBoxComPort.SelectedItem.ToString();
                updateComPortNames();
                comboBoxComPort.SelectedItem = _startPort;
                StartScan(GetScanPorts(ref _startPort));
            }
        }

        /// <summary>
        /// Only raises the scanner's flag; the page stays in its scanning state until ScanFinished
        /// arrives.
        /// </summary>
        private void buttonAbortSearchDisp_Click(object sender, EventArgs e)
        {
            _scanner.AbortScan = true;
        }

        /// <summary>
        /// Fires every 300 ms while a scan runs and reads the counters the scan thread updates.
        /// </summary>
        private void timerScanProgress_Tick(object sender, EventArgs e)
        {
            ScanProgress(_scanner.ScanCount, _scanner.ScanIndex);
        }

        /// <summary>
        /// portIndex is 1-based, so the bar shows ports already finished: with Maximum 100, 4 ports
        /// and index 3, pos = 100 * 2 / 4 = 50. The result is clamped to the bar's range, and a
        /// count of 0 fills the bar.
        /// </summary>
        private void ScanProgress(int portCount, int portIndex)
        {
            --portIndex;
            int pos;
            if (portCount != 0)
            {
                pos = (progressBarScan.Maximum * portIndex) / portCount;
                if (pos < progressBarScan.Minimum) pos = progressBarScan.Minimum;
                if (pos > progressBarScan.Maximum) pos = progressBarScan.Maximum;
            }
            else
            {
                pos = progressBarScan.Maximum;
            }
            progressBarScan.Value = pos;
        }

        private void listViewDevices_ItemActivate(object sender, EventArgs e)
        {
            ListView lv = (ListView)sender;
            // The list view allows only one selected row, so index 0 is the activated row.
            ListViewItem activatedItem = lv.SelectedItems[0];
            ToggleSelection(activatedItem, _selectedDisplays, _multiSelect);
            EnableNavBtns(true);
        }

        /// <summary>
        /// Clicking a selected row deselects it. Clicking an unselected row adds it; in
        /// single-select mode all earlier selections are first cleared and reset to image 0. For
        /// example, with A selected and single-select, activating B leaves only B selected.
        /// </summary>
        internal static void ToggleSelection(ListViewItem activatedItem, List<ListViewItem> selectedDisplays, bool multiSelect)
        {
            ListViewItem selection = selectedDisplays.Find(
                delegate(ListViewItem selected) { return (activatedItem == selected); });
            if (selection != null)
            {
                selectedDisplays.Remove(activatedItem);
                activatedItem.ImageIndex = 0;
            }
            else
            {
                if (multiSelect == false)
                {
                    foreach (ListViewItem item in selectedDisplays)
                    {
                        item.ImageIndex = 0;
                    }
                    selectedDisplays.Clear();
                }
                selectedDisplays.Add(activatedItem);
                activatedItem.ImageIndex = 1;
            }
        }
        #endregion

        #region AbstractWizardPage

        public override bool DoNext()
        {
            // An empty head means the Configuration chain is used without extra leading pages.
            return DoNextSearch(this, _wizardData, new Type[0]);
        }

        /// <summary>
        /// Proceeds only when global parameters exist, the first display's firmware passes the
        /// version check and the display request succeeds; only then is the page chain rebuilt.
        /// configChainHead holds the pages put in front of the Configuration chain.
        /// </summary>
        internal static bool DoNextSearch(WizardPageBase page, WizardData wizardData, Type[] configChainHead)
        {
            bool processNext = false;
            // UpdateDisplayList sets this to null when the selection mixes parameter versions, or
            // leaves it null when no selected display has a CPU version; either case stops here
            // with false.
            if (wizardData.XC4GlobalParams != null)
            {
                // CheckDisplayVersion reads DisplayList[0], so DisplayList must hold at least one
                // entry at this point.
                if (CheckDisplayVersion(wizardData) == true) {
                    switch (wizardData.ConfigMode)
                    {
                        case XCAConfigModeType.Value:
                        case XCAConfigModeType.Configuration:
                        case XCAConfigModeType.Brightness:
                            if (CommunicationHandler.DoRequestDisplay(wizardData))
                            {
                                processNext = true;
                            }
                            break;
                        // Any other mode throws instead of returning false.
                        default:
                            throw new NotImplementedException("XCAConfigModeType");
                    }

                    // The page chain is replaced only after the display request succeeded.
                    if (processNext == true)
                    {
                        SetNextPageChain(page, wizardData, configChainHead);
                    }
                }
            }
            return processNext;
        }

        public override bool DoPrev()
        {
            return base.DoPrev();
        }

        public override void UpdateWizardData()
        {
            UpdateDisplayList(_wizardData, _selectedDisplays);
        }

        /// <summary>
        /// An empty selection leaves WizardData unchanged. Rows whose Tag is not a DisplayDevice
        /// are skipped.
        /// </summary>
        internal static void UpdateDisplayList(WizardData wizardData, List<ListViewItem> selectedDisplays)
        {
            if (selectedDisplays.Count > 0)
            {
                XC4GlobalParams globalParams = null;
                bool hasV1Params = false;
                bool hasV2Params = false;

                List<DisplayDevice> displayList = new List<DisplayDevice>();
                foreach (ListViewItem item in selectedDisplays)
                {
                    if (item.Tag is DisplayDevice)
                    {
                        displayList.Add(item.Tag as DisplayDevice);
                        // The CPU version of a manually entered display is read only on Next.
                        if (displayList[displayList.Count - 1].VerCpu == null)
                        {
                            continue;
                        }

                        // When several displays qualify, the params of the last one with a CPU
                        // version are kept.
                        globalParams = XC4GlobalParams.GetGlobalParams(displayList[displayList.Count - 1].VerCpu);
                        // Any params type other than V1 counts as V2.
                        if (globalParams is XC4GlobalParamsV1)
                        {
                            hasV1Params = true;
                        }
                        else
                        {
                            hasV2Params = true;
                        }
                    }
                }

                // V1 and V2 displays cannot be configured together, so both fields are cleared and
                // DoNextSearch will refuse to proceed.
                if (hasV1Params && hasV2Params)
                {
                    wizardData.DisplayList = null;
                    wizardData.XC4GlobalParams = null;
                    MessageBox.Show("The displays have different parameter versions.\r\nOnly separate configuration is possible!",
                        _rmMessage.GetString("strAppName"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                else
                {
                    wizardData.DisplayList = displayList;
                    wizardData.XC4GlobalParams = globalParams;
                }
            }
        }

        /// <summary>
        /// When enabling, Next requires at least one selected row and Back stays off during a scan;
        /// when disabling, only the base behaviour applies.
        /// </summary>
        protected override void EnableNavBtns(bool enable)
        {
            base.EnableNavBtns(enable);

            if (enable == true)
            {
                buttonNext.Enabled = (_selectedDisplays.Count > 0);
                buttonBack.Enabled = !_scanInProgress;
            }
        }


        #endregion

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (comboBoxComPort.SelectedItem != null)
            {
                _usrSettings.StartComPort = comboBoxComPort.SelectedItem.ToString();
            }
            // In multi-select mode the check box was forced off, so its state is not saved over
            // the user's choice.
            if (_multiSelect == false)
            {
                _usrSettings.AbortComPortSearch = checkBoxAbortAfterFirstFinding.Checked;
            }
            _usrSettings.Save();
            base.OnFormClosing(e);
        }

        private void checkBoxAbortAfterFirstFinding_CheckedChanged(object sender, EventArgs e)
        {
            _scanner.AbortAfterFirstFinding = checkBoxAbortAfterFirstFinding.Checked;
        }

        /// <summary>
        /// Returns every port once, with startPort first and the rest in sorted order, and updates
        /// startPort through ref. For example, COM1, COM3, COM5 with start COM3 gives COM3, COM1,
        /// COM5; a start port not in the list becomes COM1 and the order stays as it is. An empty
        /// port list returns an empty array and leaves startPort unchanged.
        /// </summary>
        private String[] GetScanPorts(ref string startPort)
        {
            String[] result;
            if (_portNameList.Length == 0)
            {
                return new string[0];
            }
            bool startFound = false;
            for (int i = 0; i < _portNameList.Length; i++)
            {
                if (_portNameList[i] == startPort)
                {
                    startFound = true;
                    break;
                }
            }
            startPort = (startFound == true) ? startPort : _portNameList[0];
            result = new String[_portNameList.Length];
            result[0] = startPort;
            int idx = 1;
            for (int i = 0; i < _portNameList.Length; i++) {
                // Stops filling once every slot after the start port is used.
                if (idx >= result.Length) break;
                if (_portNameList[i] != startPort) result[idx++] = _portNameList[i];
            }
            return result;
        }

        /// <summary>
        /// The box is disabled during a scan, so this runs only while the list holds finished
        /// results.
        /// </summary>
        private void checkBoxVirtualDisplay_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxVirtualDisplay.Checked == true)
            {
                AddVirtualDisplay();
                AutoSelectDisplay(listViewDevices, _selectedDisplays, _multiSelect);
            }
            else
            {
                // Relies on the virtual row still being at the index AddVirtualDisplay recorded.
                ListViewItem virtualItem = listViewDevices.Items[_indexVirtualDisp];
                listViewDevices.Items.RemoveAt(_indexVirtualDisp);
                _indexVirtualDisp = -1;

                // A removed virtual row must also leave the selection, or Next would stay enabled
                // for it.
                ListViewItem selection = _selectedDisplays.Find(
                    delegate(ListViewItem selected) { return (selected == virtualItem); });
                if (selection != null)
                {
                    _selectedDisplays.Remove(selection);
                }
            }
            EnableNavBtns(true);
        }

        /// <summary>
        /// Only the first display in the list is checked. Virtual and manually entered displays
        /// skip the check.
        /// </summary>
        private static bool CheckDisplayVersion(WizardData wizardData)
        {
            if ((wizardData.DisplayList[0].Detection == DispDetectionType.Virtual) ||
                (wizardData.DisplayList[0].Detection == DispDetectionType.Manual))
            {
                return true;
            }

            DisplayDevice disp = wizardData.DisplayList[0];

            XC4VersionChecker checker = new XC4VersionChecker(".");
            bool cpuOk = true;
            // Fails when the display's firmware version is below the minimum CPU version this
            // configurator supports.
            if (checker.Check(disp.Version, XCAConfiguratorVersions.CurrentVersion.MinVerCpu) == false)
            {
                cpuOk = false;
            }
            if (cpuOk == false)
            {
                // Looks up a configurator version that matches the display's firmware, so the
                // error can name it; without a match, only the generic message is shown.
                ConfiguratorVersionFinder finder = new ConfiguratorVersionFinder(XCAConfiguratorVersions.Versions);
                ConfiguratorVersion cfgVer = finder.Find(disp.Version, "");
                string msg = _rmMessage.GetString("strErrDispVersion");
                if (cfgVer != null)
                {
                    string cfgMsg = _rmMessage.GetString("strConfiguratorVersion");
                    cfgMsg = string.Format(cfgMsg, cfgVer.Version);
                    msg = msg + "\r\n" + cfgMsg;
                }
                MessageBox.Show(msg, _rmMessage.GetString("strAppName"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return cpuOk;
        }

        /// <summary>
        /// Picks the base chain for the mode, inserts the LED fields page when a relay device
        /// exists, drops pages that a zero-line display type does not use, and installs the result
        /// after this page.
        /// </summary>
        private static void SetNextPageChain(WizardPageBase page, WizardData wizardData, Type[] configChainHead)
        {
            Type[] chainBase;

            string cfgDispVersion = "";
            if (wizardData.DisplayList.Count > 0)
            {
                // The first display's CPU version selects the chain variant for Configuration and
                // Brightness.
                cfgDispVersion = wizardData.DisplayList[0].VerCpu;
            }

            switch (wizardData.ConfigMode)
            {
                case XCAConfigModeType.Configuration:
                    chainBase = WizardApplicationContext.AppendPageChain(configChainHead, XCAChainDef.ChainPartConfiguration(cfgDispVersion));
                    break;
                case XCAConfigModeType.Value:
                    chainBase = XCAChainDef.ChainPartValue;
                    break;
                case XCAConfigModeType.Brightness:
                    chainBase = XCAChainDef.ChainPartBrightness(cfgDispVersion);
                    break;
                default:
                    throw new NotImplementedException();
            }

            Type[] chainPart;
            if (wizardData.RelayDevice != null) {
                try {
                    // If the insertion throws InvalidOperationException, the base chain is used
                    // without the LED fields page.
                    chainPart = WizardApplicationContext.InsertPageChain(chainBase, new Type[] { typeof(WizPageLedFields) },
                        XCAFactory.WizPageDefineXCADisp);
                } catch (InvalidOperationException) {
                    chainPart = chainBase;
                }
            } else {
                chainPart = chainBase;
            }

            // A display type with zero lines has no display definition page. Brightness is removed
            // only when no configurable values exist either.
            if (wizardData.DisplayType.Lines == 0)
            {
                chainPart = WizardApplicationContext.RemovePageFromChain(chainPart, XCAFactory.WizPageDefineXCADisp);
                if (!wizardData.HasConfigurableValues())
                    chainPart = WizardApplicationContext.RemovePageFromChain(chainPart, typeof(WizPageBrightness));
            }
            // Clears the chain before installing the new one; both calls keep the current previous
            // page as the back link.
            page.SetPageChain(null, 0, page.PrevPage, null);
            page.SetPageChain(chainPart, 0, page.PrevPage, null);
        }

        /// <summary>
        /// Also disposes the scanner, which this page creates in its constructor.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if ((disposing == true) && (_scanner != null))
            {
                _scanner.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer-managed controls; the timer is owned by components and is disposed with it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.ListView listViewDevices;
        private System.Windows.Forms.ColumnHeader columnHeaderInterface;
        private System.Windows.Forms.ColumnHeader columnHeaderBaudrate;
        private System.Windows.Forms.ColumnHeader columnHeaderType;
        private System.Windows.Forms.Button buttonSearchDisplay;
        private System.Windows.Forms.ProgressBar progressBarScan;
        private System.Windows.Forms.Timer timerScanProgress;
        private System.Windows.Forms.CheckBox checkBoxAbortAfterFirstFinding;
        private System.Windows.Forms.Button buttonAbortSearchDisp;
        private System.Windows.Forms.ComboBox comboBoxComPort;
        private System.Windows.Forms.Label labelStartPort;
        private System.Windows.Forms.CheckBox checkBoxVirtualDisplay;

        /// <summary>
        /// Besides layout, this wires the event handlers, sets the scan timer to 300 ms, allows
        /// only one selected row in the list view and makes the port combo box a drop-down list
        /// only.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WizPageSearchCom));
            this.labelTitle = new System.Windows.Forms.Label();
            this.listViewDevices = new System.Windows.Forms.ListView();
            this.columnHeaderInterface = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderBaudrate = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderType = new System.Windows.Forms.ColumnHeader();
            this.buttonSearchDisplay = new System.Windows.Forms.Button();
            this.progressBarScan = new System.Windows.Forms.ProgressBar();
            this.timerScanProgress = new System.Windows.Forms.Timer(this.components);
            this.checkBoxAbortAfterFirstFinding = new System.Windows.Forms.CheckBox();
            this.buttonAbortSearchDisp = new System.Windows.Forms.Button();
            this.comboBoxComPort = new System.Windows.Forms.ComboBox();
            this.labelStartPort = new System.Windows.Forms.Label();
            this.checkBoxVirtualDisplay = new System.Windows.Forms.CheckBox();
            this.panelPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.panelBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.errorProvider.SetError(this.buttonCancel, resources.GetString("buttonCancel.Error"));
            this.buttonCancel.FlatAppearance.BorderColor = System.Drawing.Color.LightGray;
            this.buttonCancel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(204, 228, 247);
            this.buttonCancel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(229, 241, 251);
            this.errorProvider.SetIconAlignment(this.buttonCancel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("buttonCancel.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.buttonCancel, ((int)(resources.GetObject("buttonCancel.IconPadding"))));
            this.toolTip.SetToolTip(this.buttonCancel, resources.GetString("buttonCancel.ToolTip"));
            // 
            // panelPage
            // 
            resources.ApplyResources(this.panelPage, "panelPage");
            this.panelPage.Controls.Add(this.checkBoxVirtualDisplay);
            this.panelPage.Controls.Add(this.labelStartPort);
            this.panelPage.Controls.Add(this.comboBoxComPort);
            this.panelPage.Controls.Add(this.buttonAbortSearchDisp);
            this.panelPage.Controls.Add(this.checkBoxAbortAfterFirstFinding);
            this.panelPage.Controls.Add(this.progressBarScan);
            this.panelPage.Controls.Add(this.buttonSearchDisplay);
            this.panelPage.Controls.Add(this.listViewDevices);
            this.panelPage.Controls.Add(this.labelTitle);
            this.errorProvider.SetError(this.panelPage, resources.GetString("panelPage.Error"));
            this.errorProvider.SetIconAlignment(this.panelPage, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("panelPage.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.panelPage, ((int)(resources.GetObject("panelPage.IconPadding"))));
            this.toolTip.SetToolTip(this.panelPage, resources.GetString("panelPage.ToolTip"));
            // 
            // errorProvider
            // 
            resources.ApplyResources(this.errorProvider, "errorProvider");
            // 
            // buttonNext
            // 
            resources.ApplyResources(this.buttonNext, "buttonNext");
            this.errorProvider.SetError(this.buttonNext, resources.GetString("buttonNext.Error"));
            this.buttonNext.FlatAppearance.BorderColor = System.Drawing.Color.LightGray;
            this.buttonNext.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(204, 228, 247);
            this.buttonNext.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(229, 241, 251);
            this.errorProvider.SetIconAlignment(this.buttonNext, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("buttonNext.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.buttonNext, ((int)(resources.GetObject("buttonNext.IconPadding"))));
            this.toolTip.SetToolTip(this.buttonNext, resources.GetString("buttonNext.ToolTip"));
            // 
            // buttonBack
            // 
            resources.ApplyResources(this.buttonBack, "buttonBack");
            this.errorProvider.SetError(this.buttonBack, resources.GetString("buttonBack.Error"));
            this.buttonBack.FlatAppearance.BorderColor = System.Drawing.Color.LightGray;
            this.buttonBack.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(204, 228, 247);
            this.buttonBack.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(229, 241, 251);
            this.errorProvider.SetIconAlignment(this.buttonBack, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("buttonBack.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.buttonBack, ((int)(resources.GetObject("buttonBack.IconPadding"))));
            this.toolTip.SetToolTip(this.buttonBack, resources.GetString("buttonBack.ToolTip"));
            // 
            // panelBottom
            // 
            resources.ApplyResources(this.panelBottom, "panelBottom");
            this.errorProvider.SetError(this.panelBottom, resources.GetString("panelBottom.Error"));
            this.errorProvider.SetIconAlignment(this.panelBottom, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("panelBottom.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.panelBottom, ((int)(resources.GetObject("panelBottom.IconPadding"))));
            this.toolTip.SetToolTip(this.panelBottom, resources.GetString("panelBottom.ToolTip"));
            // 
            // labelTitle
            // 
            resources.ApplyResources(this.labelTitle, "labelTitle");
            this.errorProvider.SetError(this.labelTitle, resources.GetString("labelTitle.Error"));
            this.errorProvider.SetIconAlignment(this.labelTitle, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("labelTitle.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.labelTitle, ((int)(resources.GetObject("labelTitle.IconPadding"))));
            this.labelTitle.Name = "labelTitle";
            this.toolTip.SetToolTip(this.labelTitle, resources.GetString("labelTitle.ToolTip"));
            // 
            // listViewDevices
            // 
            resources.ApplyResources(this.listViewDevices, "listViewDevices");
            this.listViewDevices.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderInterface,
            this.columnHeaderBaudrate,
            this.columnHeaderType});
            this.errorProvider.SetError(this.listViewDevices, resources.GetString("listViewDevices.Error"));
            this.listViewDevices.FullRowSelect = true;
            this.listViewDevices.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listViewDevices.HideSelection = false;
            this.errorProvider.SetIconAlignment(this.listViewDevices, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("listViewDevices.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.listViewDevices, ((int)(resources.GetObject("listViewDevices.IconPadding"))));
            this.listViewDevices.MultiSelect = false;
            this.listViewDevices.Name = "listViewDevices";
            this.toolTip.SetToolTip(this.listViewDevices, resources.GetString("listViewDevices.ToolTip"));
            this.listViewDevices.UseCompatibleStateImageBehavior = false;
            this.listViewDevices.View = System.Windows.Forms.View.Details;
            this.listViewDevices.ItemActivate += new System.EventHandler(this.listViewDevices_ItemActivate);
            // 
            // columnHeaderInterface
            // 
            resources.ApplyResources(this.columnHeaderInterface, "columnHeaderInterface");
            // 
            // columnHeaderBaudrate
            // 
            resources.ApplyResources(this.columnHeaderBaudrate, "columnHeaderBaudrate");
            // 
            // columnHeaderType
            // 
            resources.ApplyResources(this.columnHeaderType, "columnHeaderType");
            // 
            // buttonSearchDisplay
            // 
            resources.ApplyResources(this.buttonSearchDisplay, "buttonSearchDisplay");
            this.buttonSearchDisplay.BackColor = System.Drawing.Color.White;
            this.errorProvider.SetError(this.buttonSearchDisplay, resources.GetString("buttonSearchDisplay.Error"));
            this.buttonSearchDisplay.FlatAppearance.BorderColor = System.Drawing.Color.LightGray;
            this.buttonSearchDisplay.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(204, 228, 247);
            this.buttonSearchDisplay.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(229, 241, 251);
            this.errorProvider.SetIconAlignment(this.buttonSearchDisplay, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("buttonSearchDisplay.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.buttonSearchDisplay, ((int)(resources.GetObject("buttonSearchDisplay.IconPadding"))));
            this.buttonSearchDisplay.Name = "buttonSearchDisplay";
            this.toolTip.SetToolTip(this.buttonSearchDisplay, resources.GetString("buttonSearchDisplay.ToolTip"));
            this.buttonSearchDisplay.UseVisualStyleBackColor = false;
            this.buttonSearchDisplay.Click += new System.EventHandler(this.buttonSearchDisplay_Click);
            // 
            // progressBarScan
            // 
            resources.ApplyResources(this.progressBarScan, "progressBarScan");
            this.errorProvider.SetError(this.progressBarScan, resources.GetString("progressBarScan.Error"));
            this.errorProvider.SetIconAlignment(this.progressBarScan, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("progressBarScan.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.progressBarScan, ((int)(resources.GetObject("progressBarScan.IconPadding"))));
            this.progressBarScan.Name = "progressBarScan";
            this.toolTip.SetToolTip(this.progressBarScan, resources.GetString("progressBarScan.ToolTip"));
            // 
            // timerScanProgress
            // 
            this.timerScanProgress.Interval = 300;
            this.timerScanProgress.Tick += new System.EventHandler(this.timerScanProgress_Tick);
            // 
            // checkBoxAbortAfterFirstFinding
            // 
            resources.ApplyResources(this.checkBoxAbortAfterFirstFinding, "checkBoxAbortAfterFirstFinding");
            this.errorProvider.SetError(this.checkBoxAbortAfterFirstFinding, resources.GetString("checkBoxAbortAfterFirstFinding.Error"));
            this.errorProvider.SetIconAlignment(this.checkBoxAbortAfterFirstFinding, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("checkBoxAbortAfterFirstFinding.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.checkBoxAbortAfterFirstFinding, ((int)(resources.GetObject("checkBoxAbortAfterFirstFinding.IconPadding"))));
            this.checkBoxAbortAfterFirstFinding.Name = "checkBoxAbortAfterFirstFinding";
            this.toolTip.SetToolTip(this.checkBoxAbortAfterFirstFinding, resources.GetString("checkBoxAbortAfterFirstFinding.ToolTip"));
            this.checkBoxAbortAfterFirstFinding.UseVisualStyleBackColor = true;
            this.checkBoxAbortAfterFirstFinding.CheckedChanged += new System.EventHandler(this.checkBoxAbortAfterFirstFinding_CheckedChanged);
            // 
            // buttonAbortSearchDisp
            // 
            resources.ApplyResources(this.buttonAbortSearchDisp, "buttonAbortSearchDisp");
            this.buttonAbortSearchDisp.BackColor = System.Drawing.Color.White;
            this.errorProvider.SetError(this.buttonAbortSearchDisp, resources.GetString("buttonAbortSearchDisp.Error"));
            this.buttonAbortSearchDisp.FlatAppearance.BorderColor = System.Drawing.Color.LightGray;
            this.buttonAbortSearchDisp.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(204, 228, 247);
            this.buttonAbortSearchDisp.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(229, 241, 251);
            this.errorProvider.SetIconAlignment(this.buttonAbortSearchDisp, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("buttonAbortSearchDisp.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.buttonAbortSearchDisp, ((int)(resources.GetObject("buttonAbortSearchDisp.IconPadding"))));
            this.buttonAbortSearchDisp.Name = "buttonAbortSearchDisp";
            this.toolTip.SetToolTip(this.buttonAbortSearchDisp, resources.GetString("buttonAbortSearchDisp.ToolTip"));
            this.buttonAbortSearchDisp.UseVisualStyleBackColor = false;
            this.buttonAbortSearchDisp.Click += new System.EventHandler(this.buttonAbortSearchDisp_Click);
            // 
            // comboBoxComPort
            // 
            resources.ApplyResources(this.comboBoxComPort, "comboBoxComPort");
            this.comboBoxComPort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.errorProvider.SetError(this.comboBoxComPort, resources.GetString("comboBoxComPort.Error"));
            this.comboBoxComPort.FormattingEnabled = true;
            this.errorProvider.SetIconAlignment(this.comboBoxComPort, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("comboBoxComPort.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.comboBoxComPort, ((int)(resources.GetObject("comboBoxComPort.IconPadding"))));
            this.comboBoxComPort.Name = "comboBoxComPort";
            this.toolTip.SetToolTip(this.comboBoxComPort, resources.GetString("comboBoxComPort.ToolTip"));
            // 
            // labelStartPort
            // 
            resources.ApplyResources(this.labelStartPort, "labelStartPort");
            this.errorProvider.SetError(this.labelStartPort, resources.GetString("labelStartPort.Error"));
            this.errorProvider.SetIconAlignment(this.labelStartPort, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("labelStartPort.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.labelStartPort, ((int)(resources.GetObject("labelStartPort.IconPadding"))));
            this.labelStartPort.Name = "labelStartPort";
            this.toolTip.SetToolTip(this.labelStartPort, resources.GetString("labelStartPort.ToolTip"));
            // 
            // checkBoxVirtualDisplay
            // 
            resources.ApplyResources(this.checkBoxVirtualDisplay, "checkBoxVirtualDisplay");
            this.errorProvider.SetError(this.checkBoxVirtualDisplay, resources.GetString("checkBoxVirtualDisplay.Error"));
            this.errorProvider.SetIconAlignment(this.checkBoxVirtualDisplay, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("checkBoxVirtualDisplay.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.checkBoxVirtualDisplay, ((int)(resources.GetObject("checkBoxVirtualDisplay.IconPadding"))));
            this.checkBoxVirtualDisplay.Name = "checkBoxVirtualDisplay";
            this.toolTip.SetToolTip(this.checkBoxVirtualDisplay, resources.GetString("checkBoxVirtualDisplay.ToolTip"));
            this.checkBoxVirtualDisplay.UseVisualStyleBackColor = true;
            this.checkBoxVirtualDisplay.CheckedChanged += new System.EventHandler(this.checkBoxVirtualDisplay_CheckedChanged);
            // 
            // WizPageSearchCom
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "WizPageSearchCom";
            this.toolTip.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.VisibleChanged += new System.EventHandler(this.WizPageSearchCom_VisibleChanged);
            this.panelPage.ResumeLayout(false);
            this.panelPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.panelBottom.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
