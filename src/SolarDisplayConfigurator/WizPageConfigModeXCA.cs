/*
 * Lays out three radio buttons in code and never stores the chosen mode itself: each showing of
 * the page copies WizardData.ConfigMode into the buttons, and SelectedConfigMode reads the buttons
 * back whenever it is needed. UpdateWizardData writes that value to the wizard data, and
 * EnableNavBtns uses it to decide whether Next is enabled.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SolarDisplayConfiguratorBase;

namespace SolarDisplayConfigurator
{
    /// <summary>
    /// First page: the user picks what to do with the display, a complete configuration, the
    /// brightness only, or the values only. The choice goes to WizardData.ConfigMode, from which
    /// the interface page builds the rest of the chain.
    /// </summary>
    public class WizPageConfigModeXCA : WizardPageBase
    {
        /// <summary>
        /// Shared with the other pages: read when this page is shown, written in UpdateWizardData.
        /// </summary>
        private readonly WizardData _wizardData;
        private readonly Label labelTitle = new Label();
        /// <summary>
        /// All three buttons are added to panelPage, so they form one group and checking one
        /// unchecks the others.
        /// </summary>
        private readonly RadioButton radioButtonConfiguration = new RadioButton();
        private readonly RadioButton radioButtonBrightness = new RadioButton();
        private readonly RadioButton radioButtonValue = new RadioButton();

        public WizPageConfigModeXCA(WizardData data, string stepName)
            : base(stepName)
        {
            _wizardData = data;

            labelTitle.SetBounds(20, 20, 400, 23);
            labelTitle.Font = new Font(Font.FontFamily, 10f, FontStyle.Bold);
            labelTitle.Text = stepName;
            // Tops of 60, 100 and 140 put the buttons 40 px apart below the title.
            InitRadioButton(radioButtonConfiguration, "Configuration", 60, "strToolTipConfigModeDefault");
            InitRadioButton(radioButtonBrightness, "Brightness", 100, "strToolTipConfigModeBrightness");
            InitRadioButton(radioButtonValue, "Values", 140, "strToolTipConfigModeValue");
            panelPage.Controls.Add(labelTitle);
            VisibleChanged += WizPageConfigModeXCA_VisibleChanged;
        }

        private void InitRadioButton(RadioButton radioButton, string text, int top, string toolTipKey)
        {
            radioButton.SetBounds(40, top, 300, 30);
            radioButton.Text = text;
            // CheckedChanged fires for the button being unchecked as well as the one being
            // checked, so one click runs the handler twice.
            radioButton.CheckedChanged += RadioConfigModeCheckChanged;
            toolTip.SetToolTip(radioButton, _rmMessage.GetString(toolTipKey));
            panelPage.Controls.Add(radioButton);
        }

        // show the stored choice when the page becomes visible
        private void WizPageConfigModeXCA_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible)
            {
                // With ConfigMode None all three become unchecked, so Next stays disabled until
                // the user picks a mode.
                radioButtonConfiguration.Checked = _wizardData.ConfigMode == XCAConfigModeType.Configuration;
                radioButtonBrightness.Checked = _wizardData.ConfigMode == XCAConfigModeType.Brightness;
                radioButtonValue.Checked = _wizardData.ConfigMode == XCAConfigModeType.Value;
            }
        }

        private void RadioConfigModeCheckChanged(object sender, EventArgs e)
        {
            if (IsPageValid)
                EnableNavBtns(true);
        }

        /// <summary>
        /// The first checked button wins; None is returned when no button is checked.
        /// </summary>
        private XCAConfigModeType SelectedConfigMode
        {
            get
            {
                if (radioButtonConfiguration.Checked)
                    return XCAConfigModeType.Configuration;
                if (radioButtonBrightness.Checked)
                    return XCAConfigModeType.Brightness;
                if (radioButtonValue.Checked)
                    return XCAConfigModeType.Value;
                return XCAConfigModeType.None;
            }
        }

        public override void UpdateWizardData()
        {
            // Stores None when nothing is checked.
            _wizardData.ConfigMode = SelectedConfigMode;
        }

        /// <summary>
        /// Next stays disabled until a mode is chosen.
        /// </summary>
        protected override void EnableNavBtns(bool enable)
        {
            base.EnableNavBtns(enable);
            // Narrows the base result only when enabling: for example, with Brightness checked and
            // a next page set Next is enabled, and with nothing checked it stays disabled.
            if (enable)
                buttonNext.Enabled = NextPage != null && SelectedConfigMode != XCAConfigModeType.None;
        }
    }
}
