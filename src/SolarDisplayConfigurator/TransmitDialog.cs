/*
 * Modal progress dialog that runs the configurator's StartConfig on a thread-pool thread while a
 * UI timer polls its progress. The Configurator property must be set before the form loads, or
 * Load throws. The ConfigFinished event may arrive off the UI thread, so it is marshalled back
 * before it stops the timer, unsubscribes and sets DialogResult to OK to close the dialog.
 */
using System;
using System.Windows.Forms;
using System.Threading;

// XC4configurator
using DALNOVAN.IO;

namespace SolarDisplayConfigurator
{
    public partial class TransmitDialog : Form
    {
        #region properties

        public XC4Configurator Configurator { get; set; }

        #endregion properties

        #region constructor

        public TransmitDialog()
        {
            this.InitializeComponent();
        }

        #endregion constructor

        #region events

        private void TransmitDialog_Load(object sender, EventArgs e)
        {
            if(Configurator == null) { throw new ArgumentNullException("Configurator"); }
            this.Start();
        }

        #endregion events

        #region methods

        private void Start()
        {
            // Subscribing before the work is queued means that a configuration which finishes
            // quickly still reports back.
            this.Configurator.ConfigFinished += new XC4ConfigFinishedEventHandler(this.Configurator_ConfigFinished);
            ThreadPool.QueueUserWorkItem(this.StartConfiguratorEx);
            this.StartTimer();
        }

        private void StartConfigurator()
        {
            this.Configurator.StartConfig();
        }

        private void StartConfiguratorEx(object state)
        {
            this.StartConfigurator();
        }

        #region event handling    

        private void timerProgressTransmit_Tick(object sender, EventArgs e)
        {
            this.labelComment.Visible = !this.labelComment.Visible;
            // Each tick reads progress from the configurator's SequCount and CurSequ, and toggles
            // the label's visibility to make it blink.
            this.TransmitProgress(this.Configurator.SequCount, this.Configurator.CurSequ);
        }

        private void TransmitProgress(int sequCount, int sequIndex)
        {
            int value;

            if (sequCount != 0)
            {
                // Multiplying before dividing keeps integer precision: with Maximum 100, index 3
                // of 4 gives 300/4 = 75, whereas dividing first would give 0. Results outside the
                // bar's range are clamped, and a zero count shows a full bar instead of dividing
                // by zero.
                value = this.progressBarTransmit.Maximum * sequIndex / sequCount;
                if (value < this.progressBarTransmit.Minimum) { value = this.progressBarTransmit.Minimum; }
                if (value > this.progressBarTransmit.Maximum) { value = this.progressBarTransmit.Maximum; }
            }
            else
            {
                value = this.progressBarTransmit.Maximum;
            }

            this.progressBarTransmit.Value = value;
        }

        #endregion event handling

        private void Configurator_ConfigFinished(object sender, EventArgs e)
        {
            // Invoke reruns this handler on the UI thread and blocks the caller until it returns,
            // so control properties are only touched on that thread.
            if (this.InvokeRequired)
            {
                XC4ConfigFinishedEventHandler d = new XC4ConfigFinishedEventHandler(this.Configurator_ConfigFinished);
                this.Invoke(d, new object[] { sender, e });
                return;
            }

            this.StopTimer();
            this.Configurator.ConfigFinished -= new XC4ConfigFinishedEventHandler(this.Configurator_ConfigFinished);
            this.DialogResult = DialogResult.OK;           
        }


        private void StartTimer()
        {
            this.labelComment.Visible = true;
            this.progressBarTransmit.Value = this.progressBarTransmit.Minimum;

            this.timerProgressTransmit.Start();
        }

        private void StopTimer()
        {
            this.labelComment.Visible = false;

            this.timerProgressTransmit.Stop();
            this.progressBarTransmit.Value = this.progressBarTransmit.Maximum;
        }

        private void TransmitDialog_VisibleChanged(object sender, EventArgs e)
        {
            // Hiding the dialog by any path also stops the timer, so ticks no longer poll the
            // configurator.
            if (this.Visible == false)
            {
                this.StopTimer();
            }
        }

        #endregion methods
    }
}
