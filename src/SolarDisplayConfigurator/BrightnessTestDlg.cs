using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;

// XC4configurator
using DALNOVAN.IO;

namespace SolarDisplayConfigurator
{
    /// <summary>
    /// Modal dialog that sends one test brightness to the display with a volatile configuration,
    /// so the display goes back to its stored brightness on its next start. It closes itself when
    /// the run ends; Error and ErrList then tell how it went.
    /// </summary>
    public partial class BrightnessTestDlg : Form
    {
        public enum ErrCode
        {
            None,
            ConnectionFailed,
            ConfigFailed
        }

        private WizardData _wizardData;
        private XC4Configurator _configurator;

        #region properties

        /// <summary>
        /// CPU channel of the display to test; must be set before the dialog is shown.
        /// </summary>
        public IComChannel ComChannel { get; set; }

        /// <summary>
        /// Device brightness 0 to 255.
        /// </summary>
        public int Brightness { get; set; }

        public ErrCode Error { get; private set; }

        public List<XC4ConfigError> ErrList { get; private set; }

        #endregion properties

        #region constructor

        public BrightnessTestDlg(WizardData wizardData)
        {
            this.InitializeComponent();
            this.Text = SolarDisplayConfiguratorBase.WizardPageBase.Title;
            this._wizardData = wizardData;
            this.Error = ErrCode.None;
            this.ErrList = new List<XC4ConfigError>();
        }

        #endregion constructor

        #region methods

        /// <summary>
        /// The dialog is shown again for every test, so each showing starts a new run; hiding it
        /// stops the timer so ticks no longer read the configurator.
        /// </summary>
        private void BrightnessTestDlg_VisibleChanged(object sender, EventArgs e)
        {
            if (this.Visible)
            {
                this.Start();
            }
            else
            {
                this.StopTimer();
            }
        }

        /// <summary>
        /// The configurator of the previous test is unhooked and disposed before a new one is made,
        /// so its channel events reach only the current run.
        /// </summary>
        private void Start()
        {
            if (this.ComChannel == null) { throw new ArgumentNullException("ComChannel"); }

            this.Error = ErrCode.None;
            this.ErrList = new List<XC4ConfigError>();

            if (this._configurator != null)
            {
                this._configurator.ConfigFinished -= new XC4ConfigFinishedEventHandler(this.Configurator_ConfigFinished);
                this._configurator.Dispose();
            }
            // Only the CPU is configured; Volatile neither saves nor restarts the display.
            this._configurator = new XC4Configurator(this.ComChannel, null);
            this._configurator.ConfigMode = XC4ConfigMode.Volatile;
            this._configurator.CpuCmdListGen = SafetyDisplayConfigurator.XCAFactory.createBrightnessTestParams(this._wizardData, this.Brightness);
            this._configurator.ConfigFinished += new XC4ConfigFinishedEventHandler(this.Configurator_ConfigFinished);

            ThreadPool.QueueUserWorkItem(state => this._configurator.StartConfig());
            this.StartTimer();
        }

        private void timerProgressTransmit_Tick(object sender, EventArgs e)
        {
            int sequCount = this._configurator.SequCount;
            int value = this.progressBarTransmit.Maximum;

            if (sequCount != 0)
            {
                value = this.progressBarTransmit.Maximum * this._configurator.CurSequ / sequCount;
                if (value < this.progressBarTransmit.Minimum) { value = this.progressBarTransmit.Minimum; }
                if (value > this.progressBarTransmit.Maximum) { value = this.progressBarTransmit.Maximum; }
            }
            this.progressBarTransmit.Value = value;
        }

        /// <summary>
        /// Raised on a pool thread, so the call is marshalled back to the UI thread before any
        /// control is touched. A display that cannot be opened or does not answer gives
        /// ConnectionFailed; errors of the command list give ConfigFailed.
        /// </summary>
        private void Configurator_ConfigFinished(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                XC4ConfigFinishedEventHandler d = new XC4ConfigFinishedEventHandler(this.Configurator_ConfigFinished);
                this.Invoke(d, new object[] { sender, e });
                return;
            }

            this.StopTimer();
            XC4ConfigResult result = this._configurator.ConfigResult;
            this.ErrList = this._configurator.CpuErrList;

            if ((result == XC4ConfigResult.StartFailed) ||
                ((this.ErrList.Count > 0) && (this.ErrList[0].ErrCode == XC4ConfigErrCode.DeviceNotAvailable)))
            {
                this.Error = ErrCode.ConnectionFailed;
            }
            else if (result == XC4ConfigResult.ConfigFailed)
            {
                this.Error = ErrCode.ConfigFailed;
            }
            // Setting DialogResult closes a modally shown dialog.
            this.DialogResult = DialogResult.OK;
        }

        private void StartTimer()
        {
            this.progressBarTransmit.Value = this.progressBarTransmit.Minimum;
            this.timerProgressTransmit.Start();
        }

        private void StopTimer()
        {
            this.timerProgressTransmit.Stop();
            this.progressBarTransmit.Value = this.progressBarTransmit.Maximum;
        }

        #endregion methods
    }
}
