/*
 * Each showing of the page clears the device list, adds the typed-in and virtual entries, and
 * starts a scan whose answers arrive as events and are marshalled to the UI thread. Every list row
 * carries its EthDisplay in Tag, and _selectedDisplays holds the rows chosen for the wizard. The
 * scan-finished, add, toggle and Next paths all pass that list to the shared WizPageSearchCom
 * helpers. _scanInProgress keeps Back disabled until the scan ends, and the typed-in addresses are
 * written back to the user settings when the form closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SolarDisplayConfiguratorBase;
using SafetyDisplayConfigurator;
using SafetyDisplayConfigurator.Communication;
using SafetyDisplayConfigurator.DALNOVAN.IO;
using DALNOVAN.IO;
using DALNOVAN.AppData;
using DALNOVAN.Config.Converter;

namespace SolarDisplayConfigurator
{
    /// <summary>
    /// Ethernet twin of WizPageSearchCom: displays answer a UDP broadcast, displays the broadcast
    /// does not reach are typed in by their IP address (kept in UserSettings.ManualDisplays), or
    /// the virtual display is ticked. Selection, wizard data and the next chain are shared with
    /// WizPageSearchCom.
    /// </summary>
    public class WizPageSearchEth : WizardPageBase
    {
        /// <summary>
        /// ConfigMode is read on show, VirtualDisplay is listed from here, and DisplayList is
        /// filled by UpdateWizardData.
        /// </summary>
        private WizardData _wizardData;

        /// <summary>
        /// One scanner serves the whole life of the page; its handlers are hooked once in the
        /// constructor, and every StartScan reuses it.
        /// </summary>
        private EthXC4Scanner _scanner;
        /// <summary>
        /// True from StartScan until the scan-finished handler runs; EnableNavBtns keeps Back
        /// disabled while it is set.
        /// </summary>
        private bool _scanInProgress = false;
        /// <summary>
        /// Worked out again on every show and passed to the WizPageSearchCom helpers.
        /// </summary>
        private bool _multiSelect;

        /// <summary>
        /// Holds list view rows, not displays; StartScan and RemoveItem keep it in step with the
        /// list view so that it never holds a row the view has dropped.
        /// </summary>
        private List<ListViewItem> _selectedDisplays = new List<ListViewItem>();

        private UserSettings _usrSettings = new UserSettings();
        /// <summary>
        /// The working copy that Add and Remove edit; it reaches the settings only in
        /// OnFormClosing.
        /// </summary>
        private List<string> _manualDisplays;

        private readonly Label labelTitle = new Label();
        private readonly ListView listViewDevices = new ListView();
        private readonly Button buttonSearchDisplay = new Button();
        private readonly Button buttonAbortSearchDisp = new Button();
        private readonly ProgressBar progressBarScan = new ProgressBar();
        private readonly TextBox textBoxIpAddress = new TextBox();
        private readonly Button buttonAddIpAddress = new Button();
        private readonly Button buttonDelIpAddress = new Button();
        private readonly CheckBox checkBoxVirtualDisplay = new CheckBox();

        public WizPageSearchEth(WizardData data, string stepName)
            : base(stepName)
        {
            _wizardData = data;

            AddControl(labelTitle, stepName, 20, 20, 400, 23);
            labelTitle.Font = new Font(Font.FontFamily, 10f, FontStyle.Bold);
            AddControl(listViewDevices, "", 20, 50, 460, 130);
            listViewDevices.View = View.Details;
            listViewDevices.FullRowSelect = true;
            listViewDevices.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            listViewDevices.HideSelection = false;
            // The control allows only one marked row; the displays chosen for the wizard are kept
            // separately in _selectedDisplays and are changed by activating a row.
            listViewDevices.MultiSelect = false;
            listViewDevices.Columns.Add("IP address", 120);
            listViewDevices.Columns.Add("MAC address", 130);
            listViewDevices.Columns.Add("CPU version", 100);
            listViewDevices.Columns.Add("ETH version", 100);
            // create image list for listView
            listViewDevices.SmallImageList = new ImageList();
            // Index 0 is the icon every new row starts with (AddDeviceToListView passes 0); index
            // 1 is the checked icon.
            listViewDevices.SmallImageList.Images.Add(SafetyDisplayConfigurator.Properties.Resources.IconIpAdrNotChecked);
            listViewDevices.SmallImageList.Images.Add(SafetyDisplayConfigurator.Properties.Resources.IconIpAdrChecked);
            // ItemActivate fires when a row is activated, by default with a double-click or Enter,
            // and toggles that row's selection.
            listViewDevices.ItemActivate += listViewDevices_ItemActivate;
            AddControl(buttonSearchDisplay, "Search", 20, 190, 100, 25);
            buttonSearchDisplay.Click += buttonSearchDisplay_Click;
            AddControl(buttonAbortSearchDisp, "Abort", 130, 190, 100, 25);
            buttonAbortSearchDisp.Click += buttonAbortSearchDisp_Click;
            AddControl(progressBarScan, "", 240, 192, 240, 20);
            AddControl(textBoxIpAddress, "", 20, 226, 140, 23);
            AddControl(buttonAddIpAddress, "Add", 170, 225, 100, 25);
            buttonAddIpAddress.Click += buttonAddIpAddress_Click;
            AddControl(buttonDelIpAddress, "Remove", 280, 225, 100, 25);
            buttonDelIpAddress.Click += buttonDelIpAddress_Click;
            AddControl(checkBoxVirtualDisplay, "Virtual display", 20, 260, 300, 24);
            checkBoxVirtualDisplay.CheckedChanged += checkBoxVirtualDisplay_CheckedChanged;
            this.InitializeToolTip();
            this.VisibleChanged += WizPageSearchEth_VisibleChanged;

            // The empty default does not deserialize into a list.
            _manualDisplays = (_usrSettings.ManualDisplays != null) ? _usrSettings.ManualDisplays : new List<string>();

            _scanner = new EthXC4Scanner(WizardData.UDP_BROADCAST_RXPORT, WizardData.UDP_BROADCAST_TXPORT);
            // The scanner broadcasts this request, and the parser turns each answer into a
            // DevResponseEvent.
            _scanner.BroadcastRequest = new List<string> { XC4UDPTokens.BROADCAST_REQUEST };
            _scanner.ResponseParser = new EthDevSearchResponseParser();
            _scanner.DevResponseEvent += _scanner_DevResponseEvent;
            _scanner.ScanFinishedEvent += _scanner_ScanFinishedEvent;
        }

        private void AddControl(Control control, string text, int x, int y, int width, int height)
        {
            control.SetBounds(x, y, width, height);
            control.Text = text;
            panelPage.Controls.Add(control);
        }

        private void InitializeToolTip()
        {
            toolTip.SetToolTip(this.listViewDevices, _rmMessage.GetString("strToolTipDeviceList"));
            toolTip.SetToolTip(this.buttonSearchDisplay, _rmMessage.GetString("strToolTipSearchDisplayEth"));
            toolTip.SetToolTip(this.textBoxIpAddress, _rmMessage.GetString("strToolTipIpAddressDispList"));
            toolTip.SetToolTip(this.buttonAddIpAddress, _rmMessage.GetString("strToolTipAddIpAddressDispList"));
            toolTip.SetToolTip(this.buttonDelIpAddress, _rmMessage.GetString("strToolTipDelIpAddressDispList"));
            toolTip.SetToolTip(this.checkBoxVirtualDisplay, _rmMessage.GetString("strToolTipVirtualDisplay"));
        }

        private void WizPageSearchEth_VisibleChanged(object sender, EventArgs e)
        {
            if (this.Visible == true)
            {
                // As WizPageSearchCom: several displays are not offered for Brightness or
                // Configuration.
                _multiSelect = (_wizardData.ConfigMode != XCAConfigModeType.Brightness) &&
                    (_wizardData.ConfigMode != XCAConfigModeType.Configuration) &&
                    SafetyDisplayConfigurator.Properties.Settings.Default.multiEthDisp;
                // A scan starts every time the page becomes visible, including on return with
                // Back.
                StartScan();
            }
        }

        /// <summary>
        /// Manual and virtual displays are listed at once; scanned displays follow as they answer.
        /// </summary>
        private void StartScan()
        {
            _scanInProgress = true;
            // Navigation, Search, manual entry and the virtual box are locked for the length of
            // the scan, and the progress bar switches to marquee.
            EnableControls(false);
            listViewDevices.Items.Clear();
            // Clearing both together keeps the old selection from pointing at rows that are gone.
            _selectedDisplays.Clear();
            foreach (string ipAdr in _manualDisplays)
            {
                // Listed before the scan so that they show even when no display answers.
                AddDeviceToListView(CreateManualDisplay(ipAdr));
            }
            if (checkBoxVirtualDisplay.Checked == true)
            {
                AddDeviceToListView(_wizardData.VirtualDisplay as EthDisplay);
            }
            // Returns at once; results arrive through the two scanner events.
            _scanner.StartRequest();
        }

        /// <summary>
        /// Raised by the scanner on its worker thread, so the handler re-enters itself through
        /// Invoke on the UI thread before touching any control or list. A display answers in every
        /// round and on every interface; only its first answer is listed.
        /// </summary>
        private void _scanner_DevResponseEvent(object sender, BroadcastDevResponseEventArgs e)
        {
            if (this.InvokeRequired)
            {
                EthXC4Scanner.DevResponseEventHandler d = new EthXC4Scanner.DevResponseEventHandler(_scanner_DevResponseEvent);
                this.Invoke(d, new object[] { sender, e });
            }
            else
            {
                XC4ScanResponseEventArgs resp = e as XC4ScanResponseEventArgs;
                // Duplicates are matched by MAC address: when the same display answers a second
                // time, FindItem finds the first row and the answer is dropped.
                if ((resp != null) && (FindItem(disp => disp.MacAdr == resp.MacAddrEth) == null))
                {
                    // The TCP ports are optional in the answer; WizardData holds their defaults.
                    EthDisplay dev = new EthDisplay(resp.VerCpu, resp.IpAddrEth, resp.SubnetMaskEth,
                        (resp.TcpPortTunnel != 0) ? resp.TcpPortTunnel : WizardData.TCP_PORT_TUNNEL,
                        (resp.TcpPortEthConfig != 0) ? resp.TcpPortEthConfig : WizardData.TCP_PORT_ETH_CONFIG,
                        resp.Gateway, resp.Dns1, resp.Dns2, resp.MacAddrEth, resp.DHCP, resp.AmbientEnabled, DispDetectionType.Scanned);
                    dev.VerCpu = resp.VerCpu;
                    dev.VerEth = resp.VerEth;
                    // Keeps the full answer with the display beyond the fields copied into it.
                    dev.ScannedData = resp;
                    AddDeviceToListView(dev);
                }
            }
        }

        private void _scanner_ScanFinishedEvent(object sender, EthScanFinishedEventArgs e)
        {
            if (this.InvokeRequired)
            {
                EthXC4Scanner.ScanFinishedEventHandler d = new EthXC4Scanner.ScanFinishedEventHandler(_scanner_ScanFinishedEvent);
                this.Invoke(d, new object[] { sender, e });
            }
            else
            {
                // Cleared before EnableControls so that the EnableNavBtns override enables Back
                // again.
                _scanInProgress = false;
                // Auto-selection runs only after all answers are in, over the complete list.
                WizPageSearchCom.AutoSelectDisplay(listViewDevices, _selectedDisplays, _multiSelect);
                EnableControls(true);
                progressBarScan.Value = progressBarScan.Maximum;
                // The scanner log is written at the end of every scan, including one that ends
                // with an error.
                DataExporter.StoreStringList(WizardData.ETH_SCANNER_LOG_FILE_PATH, _scanner.LogMsg);
                if (e.Result == EthScanResult.Error)
                {
                    // Each scanner error message goes on its own line under the general network
                    // error text.
                    ShowError(_rmMessage.GetString("strErrNet") + "\r\n" + string.Join("\r\n", e.ErrMessage));
                }
            }
        }

        private void EnableControls(bool enable)
        {
            // EnableNavBtns runs first; when enabling, its override then narrows Next and Back.
            EnableNavBtns(enable);
            buttonCancel.Enabled = enable;
            buttonSearchDisplay.Enabled = enable;
            textBoxIpAddress.Enabled = enable;
            buttonAddIpAddress.Enabled = enable;
            buttonDelIpAddress.Enabled = enable;
            checkBoxVirtualDisplay.Enabled = enable;
            progressBarScan.Style = enable ? ProgressBarStyle.Blocks : ProgressBarStyle.Marquee;
        }

        private void AddDeviceToListView(EthDisplay ethDisplay)
        {
            ListViewItem item = listViewDevices.Items.Add(ethDisplay.IpAdr, 0);
            item.SubItems.Add(ethDisplay.MacAdr);
            item.SubItems.Add(ethDisplay.VerCpu);
            item.SubItems.Add(ethDisplay.VerEth);
            // FindItem, buttonDelIpAddress_Click and the WizPageSearchCom helpers read the display
            // back from Tag.
            item.Tag = ethDisplay;
        }

        private ListViewItem FindItem(Predicate<EthDisplay> match)
        {
            foreach (ListViewItem item in listViewDevices.Items)
            {
                // Returns the first row whose display matches, or null after the last row.
                if (match(item.Tag as EthDisplay))
                {
                    return item;
                }
            }
            return null;
        }

        private void RemoveItem(ListViewItem item)
        {
            // Removes the row from the view and from the selection together.
            listViewDevices.Items.Remove(item);
            _selectedDisplays.Remove(item);
        }

        /// <summary>
        /// Only the IP address of a manual display is known: it is reached on the default TCP
        /// ports, and its CPU version, null until then, is read on Next.
        /// </summary>
        private EthDisplay CreateManualDisplay(string ipAdr)
        {
            // The fields that only a scan answer could give are left empty, apart from the two
            // default TCP ports.
            return new EthDisplay("", ipAdr, "", WizardData.TCP_PORT_TUNNEL, WizardData.TCP_PORT_ETH_CONFIG,
                "", "", "", "", false, false, DispDetectionType.Manual);
        }

        private void ShowError(string msg)
        {
            MessageBox.Show(msg, _rmMessage.GetString("strAppName"), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private void buttonSearchDisplay_Click(object sender, EventArgs e)
        {
            StartScan();
        }

        private void buttonAbortSearchDisp_Click(object sender, EventArgs e)
        {
            _scanner.StopRequest();
        }

        private void buttonAddIpAddress_Click(object sender, EventArgs e)
        {
            string ipAdr = textBoxIpAddress.Text;
            // The address is checked first, then compared against the stored entries as exact
            // text.
            if (CmdParser.ParseIpAddress(ipAdr) == false)
            {
                ShowError(_rmMessage.GetString("strErrIpAddressInvalid"));
            }
            else if (_manualDisplays.Contains(ipAdr))
            {
                ShowError(_rmMessage.GetString("strErrEthSourceExisting"));
            }
            else
            {
                // The new entry is saved to the settings only when the form closes.
                _manualDisplays.Add(ipAdr);
                AddDeviceToListView(CreateManualDisplay(ipAdr));
                textBoxIpAddress.Text = "";
                // Auto-selection runs again so the new entry can be picked.
                WizPageSearchCom.AutoSelectDisplay(listViewDevices, _selectedDisplays, _multiSelect);
                EnableNavBtns(true);
            }
        }

        /// <summary>
        /// Removes the marked entry; only entries typed in by the user can be removed.
        /// </summary>
        private void buttonDelIpAddress_Click(object sender, EventArgs e)
        {
            // Takes the row marked in the control, which is not necessarily one of the displays in
            // _selectedDisplays.
            ListViewItem item = (listViewDevices.SelectedItems.Count > 0) ? listViewDevices.SelectedItems[0] : null;
            // Scanned and virtual rows get the same message as no marked row at all.
            if ((item == null) || ((item.Tag as EthDisplay).Detection != DispDetectionType.Manual))
            {
                ShowError(_rmMessage.GetString("strErrNoEntryMarked"));
            }
            else
            {
                // The settings entry is found by the display's IP address, the same text that was
                // added.
                _manualDisplays.Remove((item.Tag as EthDisplay).IpAdr);
                RemoveItem(item);
                EnableNavBtns(true);
            }
        }

        private void checkBoxVirtualDisplay_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxVirtualDisplay.Checked == true)
            {
                // Added and selected like any other row; unticking the box finds it again by its
                // Detection type.
                AddDeviceToListView(_wizardData.VirtualDisplay as EthDisplay);
                WizPageSearchCom.AutoSelectDisplay(listViewDevices, _selectedDisplays, _multiSelect);
            }
            else
            {
                RemoveItem(FindItem(disp => disp.Detection == DispDetectionType.Virtual));
            }
            EnableNavBtns(true);
        }

        private void listViewDevices_ItemActivate(object sender, EventArgs e)
        {
            // The activated row is the one the control has marked.
            WizPageSearchCom.ToggleSelection(listViewDevices.SelectedItems[0], _selectedDisplays, _multiSelect);
            EnableNavBtns(true);
        }

        #region AbstractWizardPage

        /// <summary>
        /// As WizPageSearchCom, after reading the CPU version of a manually entered display, which
        /// the global parameters then follow; WizPageDisplayEthParam stays in front of the
        /// Configuration chain.
        /// </summary>
        public override bool DoNext()
        {
            // The page stays when there is no display list or the version request fails.
            if ((_wizardData.DisplayList == null) || (CommunicationHandler.DoRequestVersion(_wizardData) == false))
            {
                return false;
            }
            UpdateWizardData();
            // WizPageDisplayEthParam is the extra page type passed to the shared next-chain
            // builder.
            return WizPageSearchCom.DoNextSearch(this, _wizardData, new Type[] { typeof(WizPageDisplayEthParam) });
        }

        public override void UpdateWizardData()
        {
            // The shared helper turns the chosen rows into WizardData.DisplayList.
            WizPageSearchCom.UpdateDisplayList(_wizardData, _selectedDisplays);
        }

        protected override void EnableNavBtns(bool enable)
        {
            base.EnableNavBtns(enable);

            if (enable == true)
            {
                // Next needs at least one chosen display; Back stays off while a scan runs.
                buttonNext.Enabled = (_selectedDisplays.Count > 0);
                buttonBack.Enabled = !_scanInProgress;
            }
        }

        #endregion

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Assigned back: a settings provider may hand out a copy of the stored list.
            _usrSettings.ManualDisplays = _manualDisplays;
            _usrSettings.Save();
            base.OnFormClosing(e);
        }
    }
}
