/*
 * Wizard page for editing a power-saving schedule made of an on/off flag plus a start and an end
 * time of day. Each time the page becomes visible, it loads the schedule from the shared
 * WizardData, or fills in defaults, and shows it in two time pickers. UpdateWizardData writes the
 * schedule back as seconds since midnight. DoNext lets the wizard advance only while the schedule
 * is disabled or the two times differ, and an end time earlier than the start time shows a
 * next-day hint.
 */
using System;
using System.Windows.Forms;
using SolarDisplayConfiguratorBase;
using DALNOVAN.Config.Converter;

namespace SolarDisplayConfigurator
{
	public class WizPagePowerSavingMode : WizardPageBase
	{
		#region init

		/// <summary>
		/// Shared wizard state: it is read whenever the page is shown and its StandbyParameter is
		/// replaced by UpdateWizardData.
		/// </summary>
		private WizardData _wizardData;
		private System.ComponentModel.IContainer components;
		private Label labelTitle;
		private CheckBox checkBoxEnablePowerSaving;
		private DateTimePicker dateTimeStartTime;
		private Label labelEndTime;
		private Label labelStartTime;
		private DateTimePicker dateTimeEndTime;
		private Label labelNextDay;
		private Label labelEndTime_2;
		private Label labelStartTime_2;
		private Label labelHeader;
		private PictureBox pictureBoxPowerSaving;

		public WizPagePowerSavingMode(WizardData data, string stepName)
			: base(stepName)
		{
			InitializeComponent();
			InitializeToolTip();
			_wizardData = data;
		}

		private void InitializeToolTip()
		{
			toolTip.SetToolTip(dateTimeStartTime, _rmMessage.GetString("strToolTipPowerSavingStartTime"));
			toolTip.SetToolTip(dateTimeEndTime, _rmMessage.GetString("strToolTipPowerSavingEndTime"));
		}
		#endregion init

		/// <summary>
		/// Reloads the controls on every showing, so picker edits from an earlier visit are
		/// replaced by what WizardData holds. EnableControls is called here as well because
		/// assigning Checked the value it already has raises no CheckedChanged.
		/// </summary>
		private void WizPagePowerSavingMode_VisibleChanged(object sender, EventArgs e)
		{
			if (this.Visible)
			{
				UpdateControlsData();
				EnableControls();
			}
		}

		/// <summary>
		/// Only validates; it does not itself write to WizardData.
		/// </summary>
		public override bool DoNext()
		{
			return ValidateInput();
		}

		public override bool DoPrev()
		{
			return base.DoPrev();
		}

		public override void UpdateWizardData()
		{
			// Only the time of day is kept, so 20:15:00 gives 72900 seconds and 06:45:00 gives
			// 24300.
			TimeSpan sp = new TimeSpan(dateTimeStartTime.Value.Hour, dateTimeStartTime.Value.Minute, dateTimeStartTime.Value.Second);
			TimeSpan ep = new TimeSpan(dateTimeEndTime.Value.Hour, dateTimeEndTime.Value.Minute, dateTimeEndTime.Value.Second);
			// Replaces the whole object, so the times are stored even when the schedule is
			// disabled.
			_wizardData.StandbyParameter = new StandbyParam
			{
				Enabled = checkBoxEnablePowerSaving.Checked,
				StartTimeSec = (int)sp.TotalSeconds,
				EndTimeSec = (int)ep.TotalSeconds,
			};
		}

		private void EnableControls()
		{
			labelEndTime.Enabled = checkBoxEnablePowerSaving.Checked;
			labelStartTime.Enabled = checkBoxEnablePowerSaving.Checked;
			dateTimeEndTime.Enabled = checkBoxEnablePowerSaving.Checked;
			dateTimeStartTime.Enabled = checkBoxEnablePowerSaving.Checked;
			labelHeader.Enabled = checkBoxEnablePowerSaving.Checked;
			labelEndTime_2.Enabled = checkBoxEnablePowerSaving.Checked;
			labelStartTime_2.Enabled = checkBoxEnablePowerSaving.Checked;
			labelNextDay.Enabled = checkBoxEnablePowerSaving.Checked;
		}

		private void UpdateControlsData()
		{
			// These defaults (enabled, 20:15 to 06:45) stay when nothing is stored or the mode is
			// not Brightness. Setting the pickers raises ValueChanged, which shows the next-day
			// label for this pair.
			checkBoxEnablePowerSaving.Checked = true;
			dateTimeStartTime.Value = new DateTime(1972, 12, 24, 20, 15, 0);
			dateTimeEndTime.Value = new DateTime(1972, 12, 24, 6, 45, 0);
			if (_wizardData.StandbyParameter != null && _wizardData.ConfigMode == XCAConfigModeType.Brightness)
			{
				checkBoxEnablePowerSaving.Checked = _wizardData.StandbyParameter.Enabled;
				// Only Hours, Minutes and Seconds are read below, so whole days are dropped: 90000
				// seconds displays as 01:00:00.
				TimeSpan stime = TimeSpan.FromSeconds(_wizardData.StandbyParameter.StartTimeSec);
				TimeSpan etime = TimeSpan.FromSeconds(_wizardData.StandbyParameter.EndTimeSec);

				dateTimeStartTime.Value = new DateTime(1972, 12, 24, stime.Hours, stime.Minutes, stime.Seconds);
				dateTimeEndTime.Value = new DateTime(1972, 12, 24, etime.Hours, etime.Minutes, etime.Seconds);
			}
		}

		private void checkBoxEnablePowerSaving_CheckedChanged(object sender, EventArgs e)
		{
			EnableControls();
		}

		private void dateTimeStartTime_ValueChanged(object sender, EventArgs e)
		{
			CheckTomorrow();
		}

		private void dateTimeEndTime_ValueChanged(object sender, EventArgs e)
		{
			CheckTomorrow();
		}

		/// <summary>
		/// The hint shows when the end time is earlier than the start time, as with 20:15 to 06:45;
		/// equal times hide it.
		/// </summary>
		private void CheckTomorrow()
		{
			TimeSpan sp = new TimeSpan(dateTimeStartTime.Value.Hour, dateTimeStartTime.Value.Minute, dateTimeStartTime.Value.Second);
			TimeSpan ep = new TimeSpan(dateTimeEndTime.Value.Hour, dateTimeEndTime.Value.Minute, dateTimeEndTime.Value.Second);

			labelNextDay.Visible = (ep < sp);
		}

		/// <summary>
		/// A disabled schedule always passes. An enabled schedule with identical start and end
		/// times shows an error box and keeps the page.
		/// </summary>
		private bool ValidateInput()
		{
			if (!checkBoxEnablePowerSaving.Checked)
			{
				return true;
			}

			TimeSpan sp = new TimeSpan(dateTimeStartTime.Value.Hour, dateTimeStartTime.Value.Minute, dateTimeStartTime.Value.Second);
			TimeSpan ep = new TimeSpan(dateTimeEndTime.Value.Hour, dateTimeEndTime.Value.Minute, dateTimeEndTime.Value.Second);
			if (sp == ep)
			{
				MessageBox.Show(this, _rmMessage.GetString("strErrPowerSaving"), _rmMessage.GetString("strAppName"), 
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
			return true;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout, which also wires the CheckedChanged, ValueChanged and VisibleChanged
		/// handlers above.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WizPagePowerSavingMode));
			this.labelTitle = new System.Windows.Forms.Label();
			this.checkBoxEnablePowerSaving = new System.Windows.Forms.CheckBox();
			this.labelStartTime = new System.Windows.Forms.Label();
			this.labelEndTime = new System.Windows.Forms.Label();
			this.dateTimeStartTime = new System.Windows.Forms.DateTimePicker();
			this.dateTimeEndTime = new System.Windows.Forms.DateTimePicker();
			this.labelHeader = new System.Windows.Forms.Label();
			this.labelStartTime_2 = new System.Windows.Forms.Label();
			this.labelEndTime_2 = new System.Windows.Forms.Label();
			this.labelNextDay = new System.Windows.Forms.Label();
			this.pictureBoxPowerSaving = new System.Windows.Forms.PictureBox();
			this.panelPage.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.panelBottom.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxPowerSaving)).BeginInit();
			this.SuspendLayout();
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.errorProvider.SetError(this.buttonCancel, resources.GetString("buttonCancel.Error"));
			this.buttonCancel.FlatAppearance.BorderColor = System.Drawing.Color.LightGray;
			this.buttonCancel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(228)))), ((int)(((byte)(247)))));
			this.buttonCancel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(241)))), ((int)(((byte)(251)))));
			this.errorProvider.SetIconAlignment(this.buttonCancel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("buttonCancel.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.buttonCancel, ((int)(resources.GetObject("buttonCancel.IconPadding"))));
			this.toolTip.SetToolTip(this.buttonCancel, resources.GetString("buttonCancel.ToolTip"));
			// 
			// panelPage
			// 
			resources.ApplyResources(this.panelPage, "panelPage");
			this.panelPage.Controls.Add(this.pictureBoxPowerSaving);
			this.panelPage.Controls.Add(this.labelNextDay);
			this.panelPage.Controls.Add(this.labelEndTime_2);
			this.panelPage.Controls.Add(this.labelStartTime_2);
			this.panelPage.Controls.Add(this.labelHeader);
			this.panelPage.Controls.Add(this.dateTimeEndTime);
			this.panelPage.Controls.Add(this.dateTimeStartTime);
			this.panelPage.Controls.Add(this.labelEndTime);
			this.panelPage.Controls.Add(this.labelStartTime);
			this.panelPage.Controls.Add(this.checkBoxEnablePowerSaving);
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
			this.buttonNext.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(228)))), ((int)(((byte)(247)))));
			this.buttonNext.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(241)))), ((int)(((byte)(251)))));
			this.errorProvider.SetIconAlignment(this.buttonNext, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("buttonNext.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.buttonNext, ((int)(resources.GetObject("buttonNext.IconPadding"))));
			this.toolTip.SetToolTip(this.buttonNext, resources.GetString("buttonNext.ToolTip"));
			// 
			// buttonBack
			// 
			resources.ApplyResources(this.buttonBack, "buttonBack");
			this.errorProvider.SetError(this.buttonBack, resources.GetString("buttonBack.Error"));
			this.buttonBack.FlatAppearance.BorderColor = System.Drawing.Color.LightGray;
			this.buttonBack.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(228)))), ((int)(((byte)(247)))));
			this.buttonBack.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(241)))), ((int)(((byte)(251)))));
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
			// checkBoxEnablePowerSaving
			// 
			resources.ApplyResources(this.checkBoxEnablePowerSaving, "checkBoxEnablePowerSaving");
			this.errorProvider.SetError(this.checkBoxEnablePowerSaving, resources.GetString("checkBoxEnablePowerSaving.Error"));
			this.errorProvider.SetIconAlignment(this.checkBoxEnablePowerSaving, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("checkBoxEnablePowerSaving.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.checkBoxEnablePowerSaving, ((int)(resources.GetObject("checkBoxEnablePowerSaving.IconPadding"))));
			this.checkBoxEnablePowerSaving.Name = "checkBoxEnablePowerSaving";
			this.toolTip.SetToolTip(this.checkBoxEnablePowerSaving, resources.GetString("checkBoxEnablePowerSaving.ToolTip"));
			this.checkBoxEnablePowerSaving.UseVisualStyleBackColor = true;
			this.checkBoxEnablePowerSaving.CheckedChanged += new System.EventHandler(this.checkBoxEnablePowerSaving_CheckedChanged);
			// 
			// labelStartTime
			// 
			resources.ApplyResources(this.labelStartTime, "labelStartTime");
			this.errorProvider.SetError(this.labelStartTime, resources.GetString("labelStartTime.Error"));
			this.errorProvider.SetIconAlignment(this.labelStartTime, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("labelStartTime.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.labelStartTime, ((int)(resources.GetObject("labelStartTime.IconPadding"))));
			this.labelStartTime.Name = "labelStartTime";
			this.toolTip.SetToolTip(this.labelStartTime, resources.GetString("labelStartTime.ToolTip"));
			// 
			// labelEndTime
			// 
			resources.ApplyResources(this.labelEndTime, "labelEndTime");
			this.errorProvider.SetError(this.labelEndTime, resources.GetString("labelEndTime.Error"));
			this.errorProvider.SetIconAlignment(this.labelEndTime, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("labelEndTime.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.labelEndTime, ((int)(resources.GetObject("labelEndTime.IconPadding"))));
			this.labelEndTime.Name = "labelEndTime";
			this.toolTip.SetToolTip(this.labelEndTime, resources.GetString("labelEndTime.ToolTip"));
			// 
			// dateTimeStartTime
			// 
			resources.ApplyResources(this.dateTimeStartTime, "dateTimeStartTime");
			this.errorProvider.SetError(this.dateTimeStartTime, resources.GetString("dateTimeStartTime.Error"));
			this.dateTimeStartTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
			this.errorProvider.SetIconAlignment(this.dateTimeStartTime, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("dateTimeStartTime.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.dateTimeStartTime, ((int)(resources.GetObject("dateTimeStartTime.IconPadding"))));
			this.dateTimeStartTime.Name = "dateTimeStartTime";
			this.dateTimeStartTime.ShowUpDown = true;
			this.toolTip.SetToolTip(this.dateTimeStartTime, resources.GetString("dateTimeStartTime.ToolTip"));
			this.dateTimeStartTime.ValueChanged += new System.EventHandler(this.dateTimeStartTime_ValueChanged);
			// 
			// dateTimeEndTime
			// 
			resources.ApplyResources(this.dateTimeEndTime, "dateTimeEndTime");
			this.errorProvider.SetError(this.dateTimeEndTime, resources.GetString("dateTimeEndTime.Error"));
			this.dateTimeEndTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
			this.errorProvider.SetIconAlignment(this.dateTimeEndTime, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("dateTimeEndTime.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.dateTimeEndTime, ((int)(resources.GetObject("dateTimeEndTime.IconPadding"))));
			this.dateTimeEndTime.Name = "dateTimeEndTime";
			this.dateTimeEndTime.ShowUpDown = true;
			this.toolTip.SetToolTip(this.dateTimeEndTime, resources.GetString("dateTimeEndTime.ToolTip"));
			this.dateTimeEndTime.ValueChanged += new System.EventHandler(this.dateTimeEndTime_ValueChanged);
			// 
			// labelHeader
			// 
			resources.ApplyResources(this.labelHeader, "labelHeader");
			this.errorProvider.SetError(this.labelHeader, resources.GetString("labelHeader.Error"));
			this.errorProvider.SetIconAlignment(this.labelHeader, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("labelHeader.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.labelHeader, ((int)(resources.GetObject("labelHeader.IconPadding"))));
			this.labelHeader.Name = "labelHeader";
			this.toolTip.SetToolTip(this.labelHeader, resources.GetString("labelHeader.ToolTip"));
			// 
			// labelStartTime_2
			// 
			resources.ApplyResources(this.labelStartTime_2, "labelStartTime_2");
			this.errorProvider.SetError(this.labelStartTime_2, resources.GetString("labelStartTime_2.Error"));
			this.errorProvider.SetIconAlignment(this.labelStartTime_2, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("labelStartTime_2.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.labelStartTime_2, ((int)(resources.GetObject("labelStartTime_2.IconPadding"))));
			this.labelStartTime_2.Name = "labelStartTime_2";
			this.toolTip.SetToolTip(this.labelStartTime_2, resources.GetString("labelStartTime_2.ToolTip"));
			// 
			// labelEndTime_2
			// 
			resources.ApplyResources(this.labelEndTime_2, "labelEndTime_2");
			this.errorProvider.SetError(this.labelEndTime_2, resources.GetString("labelEndTime_2.Error"));
			this.errorProvider.SetIconAlignment(this.labelEndTime_2, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("labelEndTime_2.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.labelEndTime_2, ((int)(resources.GetObject("labelEndTime_2.IconPadding"))));
			this.labelEndTime_2.Name = "labelEndTime_2";
			this.toolTip.SetToolTip(this.labelEndTime_2, resources.GetString("labelEndTime_2.ToolTip"));
			// 
			// labelNextDay
			// 
			resources.ApplyResources(this.labelNextDay, "labelNextDay");
			this.errorProvider.SetError(this.labelNextDay, resources.GetString("labelNextDay.Error"));
			this.errorProvider.SetIconAlignment(this.labelNextDay, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("labelNextDay.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.labelNextDay, ((int)(resources.GetObject("labelNextDay.IconPadding"))));
			this.labelNextDay.Name = "labelNextDay";
			this.toolTip.SetToolTip(this.labelNextDay, resources.GetString("labelNextDay.ToolTip"));
			// 
			// pictureBoxPowerSaving
			// 
			resources.ApplyResources(this.pictureBoxPowerSaving, "pictureBoxPowerSaving");
			this.pictureBoxPowerSaving.BackgroundImage = global::SafetyDisplayConfigurator.Properties.Resources.PowerSavingMode_Blue;
			this.errorProvider.SetError(this.pictureBoxPowerSaving, resources.GetString("pictureBoxPowerSaving.Error"));
			this.errorProvider.SetIconAlignment(this.pictureBoxPowerSaving, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("pictureBoxPowerSaving.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.pictureBoxPowerSaving, ((int)(resources.GetObject("pictureBoxPowerSaving.IconPadding"))));
			this.pictureBoxPowerSaving.Name = "pictureBoxPowerSaving";
			this.pictureBoxPowerSaving.TabStop = false;
			this.toolTip.SetToolTip(this.pictureBoxPowerSaving, resources.GetString("pictureBoxPowerSaving.ToolTip"));
			// 
			// WizPagePowerSavingMode
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "WizPagePowerSavingMode";
			this.toolTip.SetToolTip(this, resources.GetString("$this.ToolTip"));
			this.VisibleChanged += new System.EventHandler(this.WizPagePowerSavingMode_VisibleChanged);
			this.panelPage.ResumeLayout(false);
			this.panelPage.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.panelBottom.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxPowerSaving)).EndInit();
			this.ResumeLayout(false);

		}
	}
}
