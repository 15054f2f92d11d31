/*
 * Implements the wizard page where the user picks a fixed brightness, or a minimum and maximum
 * range for ambient-light control, as percentages. When the page becomes visible it loads the
 * stored raw brightness values for the first display and converts them to percentages using an
 * external and an internal correction factor. UpdateWizardData converts the percentages back with
 * the same factors. Each test button sends the converted value through a reusable modal dialog
 * over the display's CPU communication channel, and reports connection or configuration failures
 * afterwards.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SolarDisplayConfigurator
{
    /// <summary>
    /// Wizard step whose controls switch between a fixed-brightness mode and an automatic min/max
    /// mode, depending on the check box.
    /// </summary>
    public class WizPageBrightness : SolarDisplayConfiguratorBase.WizardPageBase
	{
		private WizardData _wizardData;
		private BrightnessTestDlg _brightnessTestDlg;
		/// <summary>
		/// The display whose settings were last loaded into the controls. Comparing against it
		/// decides whether the page reloads values or keeps the user's edits.
		/// </summary>
		private DisplayDevice _currentDisplay;
		/// <summary>
		/// Stays -1 until the page is first shown with a display; it is then replaced by the
		/// display type's correction. Conversions use whichever value is current.
		/// </summary>
		private double _extCorrection = -1;
		/// <summary>
		/// Application-wide correction taken from settings; it is passed to every percent/raw
		/// conversion together with the external correction.
		/// </summary>
		private double _intCorrection = SafetyDisplayConfigurator.Properties.Settings.Default.brightnessCorrection;
        private IContainer components;
        private Button vistaButtonTestMaxBrightness;
        private Button vistaButtonTestMinBrightness;
        private Label labelMaxBrightness;
        private Button vistaButtonTestBrightness;
        private Label labelMinBrightness;
        private Label labelUnitMaxBrightness;
        private Label labelUnitMinBrightness;
        private NumericUpDown numericUpDownMaxBrightness;
        private NumericUpDown numericUpDownMinBrightness;
        private Label labelBrightness;
        private Label labelUnitBrightness;
        private CheckBox checkBoxBrightnessCtrl;
        private NumericUpDown numericUpDownBrightness;
        private Label labelTitle;

        /// <summary>
        /// Sets default percentages and creates the test dialog once, so it can be reused for every
        /// test on this page.
        /// </summary>
        public WizPageBrightness(WizardData data, string stepName) : base(stepName)
		{
            InitializeComponent();
            InitializeToolTip();

            numericUpDownBrightness.Value = WizardData.DEF_BRIGHTNESS;
            numericUpDownMinBrightness.Value = WizardData.DEF_MIN_BRIGHTNESS;
            numericUpDownMaxBrightness.Value = WizardData.DEF_MAX_BRIGHTNESS;
            // Changing Checked here can raise CheckedChanged before _wizardData is assigned, which
            // is why EnableControls returns early when _wizardData is null.
            checkBoxBrightnessCtrl.Checked = WizardData.DEF_BRIGHTNESS_CTRL;

            this._wizardData = data;
			// The dialog gets its communication channel later, each time the page is shown, not
			// here.
			this._brightnessTestDlg = new BrightnessTestDlg(this._wizardData);
		}

        private void InitializeToolTip()
        {
            toolTip.SetToolTip(checkBoxBrightnessCtrl, _rmMessage.GetString("strToolTipBrightnessCtrl"));
            toolTip.SetToolTip(numericUpDownBrightness, _rmMessage.GetString("strToolTipBrightness"));
            toolTip.SetToolTip(numericUpDownMinBrightness, _rmMessage.GetString("strToolTipMinBrightness"));
            toolTip.SetToolTip(numericUpDownMaxBrightness, _rmMessage.GetString("strToolTipMaxBrightness"));
            toolTip.SetToolTip(vistaButtonTestBrightness, _rmMessage.GetString("strToolTipBrightnessTest"));
            toolTip.SetToolTip(vistaButtonTestMaxBrightness, _rmMessage.GetString("strToolTipBrightnessTest"));
            toolTip.SetToolTip(vistaButtonTestMinBrightness, _rmMessage.GetString("strToolTipBrightnessTest"));
        }

        private void WizPageBrightness_VisibleChanged(object sender, EventArgs e)
		{
			if (this.Visible == true)
			{
				// Reference comparison: values are reloaded only when the first display differs
				// from the one last loaded, so returning to this page keeps unsaved edits.
				if (_wizardData.DisplayList[0] != this._currentDisplay)
				{
					this._currentDisplay = _wizardData.DisplayList[0];
					// The correction must be set before UpdateControlsData, because that method
					// converts with it.
					this._extCorrection = _wizardData.DisplayType.BrightnessCorrection;

					this.UpdateControlsData();
				}

				// Runs on every show, because the display's ambient capability decides which
				// controls can be used.
				this.EnableControls();
				this._brightnessTestDlg.ComChannel = _wizardData.DisplayList[0].GetComChannel(ComMode.Cpu);
			}
		}

		/// <summary>
		/// Always allows moving on; this page does no validation.
		/// </summary>
		public override bool DoNext()
		{
			return true;
		}

		public override bool DoPrev()
		{
			return base.DoPrev();
		}

        /// <summary>
        /// Converts all three percentages whatever the mode, so min, max and default are always
        /// stored. Uses the same corrections that were used to load them, so the values round-trip.
        /// </summary>
        public override void UpdateWizardData()
		{
			bool isAutoBrightness = checkBoxBrightnessCtrl.Checked;
			int defBrightness = global::DALNOVAN.Config.Converter.BrightnessParam.PercentToBrightness((int)numericUpDownBrightness.Value, this._extCorrection, this._intCorrection);
			int minBrightness = global::DALNOVAN.Config.Converter.BrightnessParam.PercentToBrightness((int)numericUpDownMinBrightness.Value, this._extCorrection, this._intCorrection);
			int maxBrightness = global::DALNOVAN.Config.Converter.BrightnessParam.PercentToBrightness((int)numericUpDownMaxBrightness.Value, this._extCorrection, this._intCorrection);

            if (this._wizardData.BrightnessParameter == null)
			{
				// Creates the parameter object when no earlier step or load has supplied one.
				this._wizardData.BrightnessParameter = new global::DALNOVAN.Config.Converter.BrightnessParam();
			}

            this._wizardData.BrightnessParameter.AutoBrightness = isAutoBrightness;
			this._wizardData.BrightnessParameter.DefBrightness = defBrightness;
			this._wizardData.BrightnessParameter.MaxBrightness = maxBrightness;
			this._wizardData.BrightnessParameter.MinBrightness = minBrightness;
		}

		private void EnableControls()
		{
            if (this._wizardData == null)
            {
                return;
            }

            // Without ambient support, automatic mode is forced off. Unchecking raises
            // CheckedChanged, which re-enters this method once with the box already cleared.
            if (this._wizardData.DisplayList[0].AmbientEnabled == false)
            {
                checkBoxBrightnessCtrl.Checked = false;

            }
            checkBoxBrightnessCtrl.Enabled = this._wizardData.DisplayList[0].AmbientEnabled;

            // brightness
            labelBrightness.Enabled = !checkBoxBrightnessCtrl.Checked;
            numericUpDownBrightness.Enabled = !checkBoxBrightnessCtrl.Checked;
            labelUnitBrightness.Enabled = !checkBoxBrightnessCtrl.Checked;
            vistaButtonTestBrightness.Enabled = !checkBoxBrightnessCtrl.Checked;

            // max brightness
            labelMaxBrightness.Enabled = checkBoxBrightnessCtrl.Checked;
            // In automatic mode only the min/max range is editable and testable. In manual mode
            // only the single fixed value is, so one group is enabled at a time.
            numericUpDownMaxBrightness.Enabled = checkBoxBrightnessCtrl.Checked;
            labelUnitMaxBrightness.Enabled = checkBoxBrightnessCtrl.Checked;
            vistaButtonTestMaxBrightness.Enabled = checkBoxBrightnessCtrl.Checked;

            // min brightness
            labelMinBrightness.Enabled = checkBoxBrightnessCtrl.Checked;
            numericUpDownMinBrightness.Enabled = checkBoxBrightnessCtrl.Checked;
            labelUnitMinBrightness.Enabled = checkBoxBrightnessCtrl.Checked;
            vistaButtonTestMinBrightness.Enabled = checkBoxBrightnessCtrl.Checked;
        }

		private void UpdateControlsData()
		{
            // Setting Checked can trigger EnableControls through CheckedChanged. The caller also
            // runs it afterwards.
            checkBoxBrightnessCtrl.Checked = this._wizardData.BrightnessParameter.AutoBrightness;

			// Raw stored values become percentages for display, using the current external and
			// internal corrections.
			numericUpDownBrightness.Value = global::DALNOVAN.Config.Converter.BrightnessParam.BrightnessToPercent(this._wizardData.BrightnessParameter.DefBrightness, this._extCorrection, this._intCorrection);
			numericUpDownMinBrightness.Value = global::DALNOVAN.Config.Converter.BrightnessParam.BrightnessToPercent(this._wizardData.BrightnessParameter.MinBrightness, this._extCorrection, this._intCorrection);
			numericUpDownMaxBrightness.Value = global::DALNOVAN.Config.Converter.BrightnessParam.BrightnessToPercent(this._wizardData.BrightnessParameter.MaxBrightness, this._extCorrection, this._intCorrection);
        }

        /// <summary>
        /// Keeps the enabled state of both control groups in step with the mode the user picks.
        /// </summary>
        private void checkBoxBrightnessCtrl_CheckedChanged(object sender, EventArgs e)
        {
            EnableControls();
        }

        private void vistaButtonTestBrightness_Click(object sender, EventArgs e)
        {
            int percBrightness = (int)numericUpDownBrightness.Value;
            // Converts to the raw device value with the same factors UpdateWizardData uses, so a
            // test shows what would be configured.
            this.DoBrightnessTest(global::DALNOVAN.Config.Converter.BrightnessParam.PercentToBrightness(percBrightness, this._extCorrection, this._intCorrection));
        }

        private void vistaButtonTestMinBrightness_Click(object sender, EventArgs e)
        {
            int percBrightness = (int)numericUpDownMinBrightness.Value;
            this.DoBrightnessTest(global::DALNOVAN.Config.Converter.BrightnessParam.PercentToBrightness(percBrightness, this._extCorrection, this._intCorrection));
        }

        private void vistaButtonTestMaxBrightness_Click(object sender, EventArgs e)
        {
            int percBrightness = (int)numericUpDownMaxBrightness.Value;
            this.DoBrightnessTest(global::DALNOVAN.Config.Converter.BrightnessParam.PercentToBrightness(percBrightness, this._extCorrection, this._intCorrection));
        }

        /// <summary>
        /// Shows the modal dialog, then reads its Error. Only ConnectionFailed and ConfigFailed
        /// produce a message box. Any other code ends silently.
        /// </summary>
        private void DoBrightnessTest(int brightness)
		{
			this._brightnessTestDlg.Brightness = brightness;
			this._brightnessTestDlg.ShowDialog();

			if (this._brightnessTestDlg.Error == BrightnessTestDlg.ErrCode.ConnectionFailed)
			{
				MessageBox.Show(_rmMessage.GetString("strErrDispConnect"), _rmMessage.GetString("strAppName"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			else if (this._brightnessTestDlg.Error == BrightnessTestDlg.ErrCode.ConfigFailed)
			{
				// Configuration errors are formatted from the dialog's error list by a shared
				// helper, not from a fixed resource string.
				MessageBox.Show(WizPageConfiguration.GetConfigError(this._brightnessTestDlg.ErrList), _rmMessage.GetString("strAppName"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes designer components only on explicit disposal, then lets the base page
            // release its own resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WizPageBrightness));
            vistaButtonTestMaxBrightness = new Button();
            vistaButtonTestMinBrightness = new Button();
            labelMaxBrightness = new Label();
            vistaButtonTestBrightness = new Button();
            labelMinBrightness = new Label();
            labelUnitMaxBrightness = new Label();
            labelUnitMinBrightness = new Label();
            numericUpDownMaxBrightness = new NumericUpDown();
            numericUpDownMinBrightness = new NumericUpDown();
            labelBrightness = new Label();
            labelUnitBrightness = new Label();
            checkBoxBrightnessCtrl = new CheckBox();
            numericUpDownBrightness = new NumericUpDown();
            labelTitle = new Label();
            panelPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)errorProvider).BeginInit();
            panelBottom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)numericUpDownMaxBrightness).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numericUpDownMinBrightness).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numericUpDownBrightness).BeginInit();
            SuspendLayout();
            // 
            // buttonCancel
            // 
            resources.ApplyResources(buttonCancel, "buttonCancel");
            errorProvider.SetError(buttonCancel, resources.GetString("buttonCancel.Error"));
            buttonCancel.FlatAppearance.BorderColor = Color.LightGray;
            buttonCancel.FlatAppearance.MouseDownBackColor = Color.FromArgb(204, 228, 247);
            buttonCancel.FlatAppearance.MouseOverBackColor = Color.FromArgb(229, 241, 251);
            errorProvider.SetIconAlignment(buttonCancel, ((ErrorIconAlignment)(resources.GetObject("buttonCancel.IconAlignment"))));
            errorProvider.SetIconPadding(buttonCancel, ((int)(resources.GetObject("buttonCancel.IconPadding"))));
            toolTip.SetToolTip(buttonCancel, resources.GetString("buttonCancel.ToolTip"));
            // 
            // panelPage
            // 
            resources.ApplyResources(panelPage, "panelPage");
            panelPage.Controls.Add(vistaButtonTestMaxBrightness);
            panelPage.Controls.Add(labelTitle);
            panelPage.Controls.Add(vistaButtonTestMinBrightness);
            panelPage.Controls.Add(labelMaxBrightness);
            panelPage.Controls.Add(checkBoxBrightnessCtrl);
            panelPage.Controls.Add(vistaButtonTestBrightness);
            panelPage.Controls.Add(numericUpDownBrightness);
            panelPage.Controls.Add(labelMinBrightness);
            panelPage.Controls.Add(labelUnitBrightness);
            panelPage.Controls.Add(labelUnitMaxBrightness);
            panelPage.Controls.Add(labelBrightness);
            panelPage.Controls.Add(labelUnitMinBrightness);
            panelPage.Controls.Add(numericUpDownMinBrightness);
            panelPage.Controls.Add(numericUpDownMaxBrightness);
            errorProvider.SetError(panelPage, resources.GetString("panelPage.Error"));
            errorProvider.SetIconAlignment(panelPage, ((ErrorIconAlignment)(resources.GetObject("panelPage.IconAlignment"))));
            errorProvider.SetIconPadding(panelPage, ((int)(resources.GetObject("panelPage.IconPadding"))));
            toolTip.SetToolTip(panelPage, resources.GetString("panelPage.ToolTip"));
            // 
            // errorProvider
            // 
            resources.ApplyResources(errorProvider, "errorProvider");
            // 
            // buttonNext
            // 
            resources.ApplyResources(buttonNext, "buttonNext");
            errorProvider.SetError(buttonNext, resources.GetString("buttonNext.Error"));
            buttonNext.FlatAppearance.BorderColor = Color.LightGray;
            buttonNext.FlatAppearance.MouseDownBackColor = Color.FromArgb(204, 228, 247);
            buttonNext.FlatAppearance.MouseOverBackColor = Color.FromArgb(229, 241, 251);
            errorProvider.SetIconAlignment(buttonNext, ((ErrorIconAlignment)(resources.GetObject("buttonNext.IconAlignment"))));
            errorProvider.SetIconPadding(buttonNext, ((int)(resources.GetObject("buttonNext.IconPadding"))));
            toolTip.SetToolTip(buttonNext, resources.GetString("buttonNext.ToolTip"));
            // 
            // buttonBack
            // 
            resources.ApplyResources(buttonBack, "buttonBack");
            errorProvider.SetError(buttonBack, resources.GetString("buttonBack.Error"));
            buttonBack.FlatAppearance.BorderColor = Color.LightGray;
            buttonBack.FlatAppearance.MouseDownBackColor = Color.FromArgb(204, 228, 247);
            buttonBack.FlatAppearance.MouseOverBackColor = Color.FromArgb(229, 241, 251);
            errorProvider.SetIconAlignment(buttonBack, ((ErrorIconAlignment)(resources.GetObject("buttonBack.IconAlignment"))));
            errorProvider.SetIconPadding(buttonBack, ((int)(resources.GetObject("buttonBack.IconPadding"))));
            toolTip.SetToolTip(buttonBack, resources.GetString("buttonBack.ToolTip"));
            // 
            // panelBottom
            // 
            resources.ApplyResources(panelBottom, "panelBottom");
            errorProvider.SetError(panelBottom, resources.GetString("panelBottom.Error"));
            errorProvider.SetIconAlignment(panelBottom, ((ErrorIconAlignment)(resources.GetObject("panelBottom.IconAlignment"))));
            errorProvider.SetIconPadding(panelBottom, ((int)(resources.GetObject("panelBottom.IconPadding"))));
            toolTip.SetToolTip(panelBottom, resources.GetString("panelBottom.ToolTip"));
            // 
            // vistaButtonTestMaxBrightness
            // 
            resources.ApplyResources(vistaButtonTestMaxBrightness, "vistaButtonTestMaxBrightness");
            vistaButtonTestMaxBrightness.BackColor = Color.White;
            errorProvider.SetError(vistaButtonTestMaxBrightness, resources.GetString("vistaButtonTestMaxBrightness.Error"));
            vistaButtonTestMaxBrightness.FlatAppearance.BorderColor = Color.LightGray;
            vistaButtonTestMaxBrightness.FlatAppearance.MouseDownBackColor = Color.FromArgb(204, 228, 247);
            vistaButtonTestMaxBrightness.FlatAppearance.MouseOverBackColor = Color.FromArgb(229, 241, 251);
            errorProvider.SetIconAlignment(vistaButtonTestMaxBrightness, ((ErrorIconAlignment)(resources.GetObject("vistaButtonTestMaxBrightness.IconAlignment"))));
            errorProvider.SetIconPadding(vistaButtonTestMaxBrightness, ((int)(resources.GetObject("vistaButtonTestMaxBrightness.IconPadding"))));
            vistaButtonTestMaxBrightness.Name = "vistaButtonTestMaxBrightness";
            vistaButtonTestMaxBrightness.Tag = "";
            toolTip.SetToolTip(vistaButtonTestMaxBrightness, resources.GetString("vistaButtonTestMaxBrightness.ToolTip"));
            vistaButtonTestMaxBrightness.UseVisualStyleBackColor = false;
            vistaButtonTestMaxBrightness.Click += new EventHandler(vistaButtonTestMaxBrightness_Click);
            // 
            // vistaButtonTestMinBrightness
            // 
            resources.ApplyResources(vistaButtonTestMinBrightness, "vistaButtonTestMinBrightness");
            vistaButtonTestMinBrightness.BackColor = Color.White;
            errorProvider.SetError(vistaButtonTestMinBrightness, resources.GetString("vistaButtonTestMinBrightness.Error"));
            vistaButtonTestMinBrightness.FlatAppearance.BorderColor = Color.LightGray;
            vistaButtonTestMinBrightness.FlatAppearance.MouseDownBackColor = Color.FromArgb(204, 228, 247);
            vistaButtonTestMinBrightness.FlatAppearance.MouseOverBackColor = Color.FromArgb(229, 241, 251);
            errorProvider.SetIconAlignment(vistaButtonTestMinBrightness, ((ErrorIconAlignment)(resources.GetObject("vistaButtonTestMinBrightness.IconAlignment"))));
            errorProvider.SetIconPadding(vistaButtonTestMinBrightness, ((int)(resources.GetObject("vistaButtonTestMinBrightness.IconPadding"))));
            vistaButtonTestMinBrightness.Name = "vistaButtonTestMinBrightness";
            vistaButtonTestMinBrightness.Tag = "";
            toolTip.SetToolTip(vistaButtonTestMinBrightness, resources.GetString("vistaButtonTestMinBrightness.ToolTip"));
            vistaButtonTestMinBrightness.UseVisualStyleBackColor = false;
            vistaButtonTestMinBrightness.Click += new EventHandler(vistaButtonTestMinBrightness_Click);
            // 
            // labelMaxBrightness
            // 
            resources.ApplyResources(labelMaxBrightness, "labelMaxBrightness");
            errorProvider.SetError(labelMaxBrightness, resources.GetString("labelMaxBrightness.Error"));
            errorProvider.SetIconAlignment(labelMaxBrightness, ((ErrorIconAlignment)(resources.GetObject("labelMaxBrightness.IconAlignment"))));
            errorProvider.SetIconPadding(labelMaxBrightness, ((int)(resources.GetObject("labelMaxBrightness.IconPadding"))));
            labelMaxBrightness.Name = "labelMaxBrightness";
            toolTip.SetToolTip(labelMaxBrightness, resources.GetString("labelMaxBrightness.ToolTip"));
            // 
            // vistaButtonTestBrightness
            // 
            resources.ApplyResources(vistaButtonTestBrightness, "vistaButtonTestBrightness");
            vistaButtonTestBrightness.BackColor = Color.White;
            errorProvider.SetError(vistaButtonTestBrightness, resources.GetString("vistaButtonTestBrightness.Error"));
            vistaButtonTestBrightness.FlatAppearance.BorderColor = Color.LightGray;
            vistaButtonTestBrightness.FlatAppearance.MouseDownBackColor = Color.FromArgb(204, 228, 247);
            vistaButtonTestBrightness.FlatAppearance.MouseOverBackColor = Color.FromArgb(229, 241, 251);
            errorProvider.SetIconAlignment(vistaButtonTestBrightness, ((ErrorIconAlignment)(resources.GetObject("vistaButtonTestBrightness.IconAlignment"))));
            errorProvider.SetIconPadding(vistaButtonTestBrightness, ((int)(resources.GetObject("vistaButtonTestBrightness.IconPadding"))));
            vistaButtonTestBrightness.Name = "vistaButtonTestBrightness";
            vistaButtonTestBrightness.Tag = "";
            toolTip.SetToolTip(vistaButtonTestBrightness, resources.GetString("vistaButtonTestBrightness.ToolTip"));
            vistaButtonTestBrightness.UseVisualStyleBackColor = false;
            vistaButtonTestBrightness.Click += new EventHandler(vistaButtonTestBrightness_Click);
            // 
            // labelMinBrightness
            // 
            resources.ApplyResources(labelMinBrightness, "labelMinBrightness");
            errorProvider.SetError(labelMinBrightness, resources.GetString("labelMinBrightness.Error"));
            errorProvider.SetIconAlignment(labelMinBrightness, ((ErrorIconAlignment)(resources.GetObject("labelMinBrightness.IconAlignment"))));
            errorProvider.SetIconPadding(labelMinBrightness, ((int)(resources.GetObject("labelMinBrightness.IconPadding"))));
            labelMinBrightness.Name = "labelMinBrightness";
            toolTip.SetToolTip(labelMinBrightness, resources.GetString("labelMinBrightness.ToolTip"));
            // 
            // labelUnitMaxBrightness
            // 
            resources.ApplyResources(labelUnitMaxBrightness, "labelUnitMaxBrightness");
            errorProvider.SetError(labelUnitMaxBrightness, resources.GetString("labelUnitMaxBrightness.Error"));
            errorProvider.SetIconAlignment(labelUnitMaxBrightness, ((ErrorIconAlignment)(resources.GetObject("labelUnitMaxBrightness.IconAlignment"))));
            errorProvider.SetIconPadding(labelUnitMaxBrightness, ((int)(resources.GetObject("labelUnitMaxBrightness.IconPadding"))));
            labelUnitMaxBrightness.Name = "labelUnitMaxBrightness";
            toolTip.SetToolTip(labelUnitMaxBrightness, resources.GetString("labelUnitMaxBrightness.ToolTip"));
            // 
            // labelUnitMinBrightness
            // 
            resources.ApplyResources(labelUnitMinBrightness, "labelUnitMinBrightness");
            errorProvider.SetError(labelUnitMinBrightness, resources.GetString("labelUnitMinBrightness.Error"));
            errorProvider.SetIconAlignment(labelUnitMinBrightness, ((ErrorIconAlignment)(resources.GetObject("labelUnitMinBrightness.IconAlignment"))));
            errorProvider.SetIconPadding(labelUnitMinBrightness, ((int)(resources.GetObject("labelUnitMinBrightness.IconPadding"))));
            labelUnitMinBrightness.Name = "labelUnitMinBrightness";
            toolTip.SetToolTip(labelUnitMinBrightness, resources.GetString("labelUnitMinBrightness.ToolTip"));
            // 
            // numericUpDownMaxBrightness
            // 
            resources.ApplyResources(numericUpDownMaxBrightness, "numericUpDownMaxBrightness");
            errorProvider.SetError(numericUpDownMaxBrightness, resources.GetString("numericUpDownMaxBrightness.Error"));
            errorProvider.SetIconAlignment(numericUpDownMaxBrightness, ((ErrorIconAlignment)(resources.GetObject("numericUpDownMaxBrightness.IconAlignment"))));
            errorProvider.SetIconPadding(numericUpDownMaxBrightness, ((int)(resources.GetObject("numericUpDownMaxBrightness.IconPadding"))));
            numericUpDownMaxBrightness.Name = "numericUpDownMaxBrightness";
            toolTip.SetToolTip(numericUpDownMaxBrightness, resources.GetString("numericUpDownMaxBrightness.ToolTip"));
            numericUpDownMaxBrightness.Value = new decimal(new int[] { 75, 0, 0, 0 });
            // 
            // numericUpDownMinBrightness
            // 
            resources.ApplyResources(numericUpDownMinBrightness, "numericUpDownMinBrightness");
            errorProvider.SetError(numericUpDownMinBrightness, resources.GetString("numericUpDownMinBrightness.Error"));
            errorProvider.SetIconAlignment(numericUpDownMinBrightness, ((ErrorIconAlignment)(resources.GetObject("numericUpDownMinBrightness.IconAlignment"))));
            errorProvider.SetIconPadding(numericUpDownMinBrightness, ((int)(resources.GetObject("numericUpDownMinBrightness.IconPadding"))));
            numericUpDownMinBrightness.Name = "numericUpDownMinBrightness";
            toolTip.SetToolTip(numericUpDownMinBrightness, resources.GetString("numericUpDownMinBrightness.ToolTip"));
            numericUpDownMinBrightness.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // labelBrightness
            // 
            resources.ApplyResources(labelBrightness, "labelBrightness");
            errorProvider.SetError(labelBrightness, resources.GetString("labelBrightness.Error"));
            errorProvider.SetIconAlignment(labelBrightness, ((ErrorIconAlignment)(resources.GetObject("labelBrightness.IconAlignment"))));
            errorProvider.SetIconPadding(labelBrightness, ((int)(resources.GetObject("labelBrightness.IconPadding"))));
            labelBrightness.Name = "labelBrightness";
            toolTip.SetToolTip(labelBrightness, resources.GetString("labelBrightness.ToolTip"));
            // 
            // labelUnitBrightness
            // 
            resources.ApplyResources(labelUnitBrightness, "labelUnitBrightness");
            errorProvider.SetError(labelUnitBrightness, resources.GetString("labelUnitBrightness.Error"));
            errorProvider.SetIconAlignment(labelUnitBrightness, ((ErrorIconAlignment)(resources.GetObject("labelUnitBrightness.IconAlignment"))));
            errorProvider.SetIconPadding(labelUnitBrightness, ((int)(resources.GetObject("labelUnitBrightness.IconPadding"))));
            labelUnitBrightness.Name = "labelUnitBrightness";
            toolTip.SetToolTip(labelUnitBrightness, resources.GetString("labelUnitBrightness.ToolTip"));
            // 
            // checkBoxBrightnessCtrl
            // 
            resources.ApplyResources(checkBoxBrightnessCtrl, "checkBoxBrightnessCtrl");
            errorProvider.SetError(checkBoxBrightnessCtrl, resources.GetString("checkBoxBrightnessCtrl.Error"));
            errorProvider.SetIconAlignment(checkBoxBrightnessCtrl, ((ErrorIconAlignment)(resources.GetObject("checkBoxBrightnessCtrl.IconAlignment"))));
            errorProvider.SetIconPadding(checkBoxBrightnessCtrl, ((int)(resources.GetObject("checkBoxBrightnessCtrl.IconPadding"))));
            checkBoxBrightnessCtrl.Name = "checkBoxBrightnessCtrl";
            toolTip.SetToolTip(checkBoxBrightnessCtrl, resources.GetString("checkBoxBrightnessCtrl.ToolTip"));
            checkBoxBrightnessCtrl.UseVisualStyleBackColor = true;
            checkBoxBrightnessCtrl.CheckedChanged += new EventHandler(checkBoxBrightnessCtrl_CheckedChanged);
            // 
            // numericUpDownBrightness
            // 
            resources.ApplyResources(numericUpDownBrightness, "numericUpDownBrightness");
            errorProvider.SetError(numericUpDownBrightness, resources.GetString("numericUpDownBrightness.Error"));
            errorProvider.SetIconAlignment(numericUpDownBrightness, ((ErrorIconAlignment)(resources.GetObject("numericUpDownBrightness.IconAlignment"))));
            errorProvider.SetIconPadding(numericUpDownBrightness, ((int)(resources.GetObject("numericUpDownBrightness.IconPadding"))));
            numericUpDownBrightness.Name = "numericUpDownBrightness";
            toolTip.SetToolTip(numericUpDownBrightness, resources.GetString("numericUpDownBrightness.ToolTip"));
            numericUpDownBrightness.Value = new decimal(new int[] { 50, 0, 0, 0 });
            // 
            // labelTitle
            // 
            resources.ApplyResources(labelTitle, "labelTitle");
            errorProvider.SetError(labelTitle, resources.GetString("labelTitle.Error"));
            errorProvider.SetIconAlignment(labelTitle, ((ErrorIconAlignment)(resources.GetObject("labelTitle.IconAlignment"))));
            errorProvider.SetIconPadding(labelTitle, ((int)(resources.GetObject("labelTitle.IconPadding"))));
            labelTitle.Name = "labelTitle";
            toolTip.SetToolTip(labelTitle, resources.GetString("labelTitle.ToolTip"));
            // 
            // WizPageBrightness
            // 
            resources.ApplyResources(this, "$this");
            Name = "WizPageBrightness";
            toolTip.SetToolTip(this, resources.GetString("$this.ToolTip"));
            VisibleChanged += new EventHandler(WizPageBrightness_VisibleChanged);
            panelPage.ResumeLayout(false);
            panelPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)errorProvider).EndInit();
            panelBottom.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)numericUpDownMaxBrightness).EndInit();
            ((System.ComponentModel.ISupportInitialize)numericUpDownMinBrightness).EndInit();
            ((System.ComponentModel.ISupportInitialize)numericUpDownBrightness).EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
