/*
 * Shows up to eight LED field indicators and lets the user switch each one on or off before
 * writing the choices back to the wizard data. When the page becomes visible, it clears the on/off
 * array, reloads type and state for each slot from the relay device, equalizes label widths and
 * centres the field panel. Clicking a picture flips that slot's entry in the on/off array and
 * redraws its image. UpdateWizardData copies the array back into the relay device. Slots with an
 * index of eight or more are never shown or written.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using SolarDisplayConfigurator;
using SafetyDisplayConfigurator.Properties;
using DALNOVAN.Config.Converter;

namespace SolarDisplayConfigurator
{
    /// <summary>
    /// LED fields panel.
    /// </summary>
    public partial class WizPageLedFields : SolarDisplayConfiguratorBase.WizardPageBase
    {
        #region Constructor

        public WizPageLedFields(WizardData data, string stepName)
            : base(stepName)
        {
            // InitializeComponent must run first, because InitializeToolTip attaches tips to the
            // picture boxes that it creates.
            InitializeComponent();
            InitializeToolTip();
            _wizardData = data;
        }

        #endregion Constructor

        #region Event handlers

        /// <summary>
        /// Everything the page shows is rebuilt on each show, so edits made to the relay device on
        /// other wizard pages are picked up.
        /// </summary>
        private void WizPageLedFields_VisibleChanged(object sender, System.EventArgs e)
        {
            if (Visible)
            {
                // Clear.
                for (int cnt = 0; cnt < _fieldOn.Length; cnt++)
                {
                    // Slots past the device's MaxDevices are not reloaded by UpdateCtrls, so
                    // clearing here leaves them false rather than holding values from an earlier
                    // visit.
                    _fieldOn[cnt] = false;
                }

                // Update.
                UpdateCtrls(_wizardData.RelayDevice);

                // Normalize field size and center panel.
                NormalizeFieldSize();
                // Centring comes last because it reads the size of flowPanelField after the labels
                // have been given their final widths.
                CenterFlowPanel();
            }
        }
        #endregion Event handlers

        #region ToolTip

        /// <summary>
        /// Initialize tool tip.
        /// </summary>
        private void InitializeToolTip()
        {
            // All eight pictures get the same tip text, read from the message resources.
            toolTip.SetToolTip(pictField0, _rmMessage.GetString("strToolTipLedField"));
            toolTip.SetToolTip(pictField1, _rmMessage.GetString("strToolTipLedField"));
            toolTip.SetToolTip(pictField2, _rmMessage.GetString("strToolTipLedField"));
            toolTip.SetToolTip(pictField3, _rmMessage.GetString("strToolTipLedField"));
            toolTip.SetToolTip(pictField4, _rmMessage.GetString("strToolTipLedField"));
            toolTip.SetToolTip(pictField5, _rmMessage.GetString("strToolTipLedField"));
            toolTip.SetToolTip(pictField6, _rmMessage.GetString("strToolTipLedField"));
            toolTip.SetToolTip(pictField7, _rmMessage.GetString("strToolTipLedField"));
       }
        #endregion ToolTip

        #region Overrides

        // Do Next.
        public override bool DoNext()
        {
            // Nothing on this page is checked before moving on, so Next always proceeds.
            return true;
        }

        // Do Prev.
        public override bool DoPrev()
        {
            return base.DoPrev();
        }

        // Update wizard data
        public override void UpdateWizardData()
        {
            // We have enough slots for 8 devices only
            int maxDevices = _wizardData.RelayDevice.MaxDevices > MAX_FIELDS ? MAX_FIELDS : _wizardData.RelayDevice.MaxDevices;

            // The device count is clamped to the eight available slots, so a MaxDevices of 12
            // writes slots 0 to 7 and a MaxDevices of 5 writes slots 0 to 4.
            for (int cnt = 0; cnt < maxDevices; cnt++)
            {
                // A slot the user never clicked writes back the state that UpdateCtrls loaded, so
                // its value is left as it was.
                _wizardData.RelayDevice.SetRelayState(cnt, _fieldOn[cnt]);
            }
        }

        #endregion
        #region Methods

        /// <summary>
        /// Maps a slot index to its designer control. Indexes 0 to 7 are valid and anything else
        /// throws, and the two lookups below follow the same rule.
        /// </summary>
        private TableLayoutPanel GetFieldTab(int n)
        {
            switch (n)
            {
                case 0:
                    return tabField0;
                case 1:
                    return tabField1;
                case 2:
                    return tabField2;
                case 3:
                    return tabField3;
                case 4:
                    return tabField4;
                case 5:
                    return tabField5;
                case 6:
                    return tabField6;
                case 7:
                    return tabField7;
                default:
                    throw new ArgumentOutOfRangeException("n");
            }
        }

        private PictureBox GetFieldPict(int n)
        {
            switch (n)
            {
                case 0:
                    return pictField0;
                case 1:
                    return pictField1;
                case 2:
                    return pictField2;
                case 3:
                    return pictField3;
                case 4:
                    return pictField4;
                case 5:
                    return pictField5;
                case 6:
                    return pictField6;
                case 7:
                    return pictField7;
                default:
                    throw new ArgumentOutOfRangeException("n");
            }
        }

        private Label GetFieldLabel(int n)
        {
            switch (n)
            {
                case 0:
                    return labelField0;
                case 1:
                    return labelField1;
                case 2:
                    return labelField2;
                case 3:
                    return labelField3;
                case 4:
                    return labelField4;
                case 5:
                    return labelField5;
                case 6:
                    return labelField6;
                case 7:
                    return labelField7;
                default:
                    throw new ArgumentOutOfRangeException("n");
            }
        }

        // Update controls
        private void UpdateCtrls(RelayDevice relayDev)
        {
            // We have enough slots for 8 devices only
          int maxDevices = relayDev.MaxDevices > MAX_FIELDS ? MAX_FIELDS : relayDev.MaxDevices;

            // Each slot up to the clamped count is hidden when its device type is None. Otherwise
            // its stored relay state is loaded into _fieldOn, and its image and text are set from
            // that type and state. Slots at or above the count keep whatever visibility they
            // already had.
            for (int cnt = 0; cnt < maxDevices; cnt++)
            {
                bool deviceNone = (relayDev.GetDeviceType(cnt) == RelayDeviceType.None);
                // Hiding the whole table panel removes both the picture and the label, so a None
                // slot cannot be clicked.
                GetFieldTab(cnt).Visible = !deviceNone;

                _fieldOn[cnt] = relayDev.GetRelayState(cnt);
                // The image has to be set after _fieldOn is loaded, because the on/off variant is
                // chosen from that value.
                SetFieldBmp(cnt, relayDev.GetDeviceType(cnt), _fieldOn[cnt]);
                SetFieldText(cnt, relayDev.GetDeviceType(cnt));
            }
        }

        // Set field bmp.
        private void SetFieldBmp(int n, RelayDeviceType devType, bool on)
        {
            // Picks one image per type and state, for example LedGreenOn for a green field that is
            // on. None always shows LedOff whatever the state, and a type not listed here throws.
            PictureBox pictFieldBmp = GetFieldPict(n);

            switch (devType)
            {
                case RelayDeviceType.None:
                    pictFieldBmp.Image = Resources.LedOff;
                    break;

                case RelayDeviceType.LedFieldRed:
                    pictFieldBmp.Image = on ? Resources.LedRedOn : Resources.LedRedOff;
                    break;

                case RelayDeviceType.LedFieldGreen:
                    pictFieldBmp.Image = on ? Resources.LedGreenOn : Resources.LedGreenOff;
                    break;

                case RelayDeviceType.LedFieldYellow:
                    pictFieldBmp.Image = on ? Resources.LedYellowOn : Resources.LedYellowOff;
                    break;

                case RelayDeviceType.LedFieldWhite:
                    pictFieldBmp.Image = on ? Resources.LedWhiteOn : Resources.LedWhiteOff;
                    break;

                default:
                    throw new ArgumentOutOfRangeException("devType");
            }
        }

        // Set field text.
        private void SetFieldText(int n, RelayDeviceType devType)
        {
            // Uses the same five-way switch as SetFieldBmp, but chooses a localized resource
            // string instead of an image.
            Label labelField = GetFieldLabel(n);
            string stext;

            switch (devType)
            {
                case RelayDeviceType.None:
                    stext = _rmMessage.GetString("strLedFieldNone");
                    break;

                case RelayDeviceType.LedFieldRed:
                    stext = _rmMessage.GetString("strLedFieldRed");
                    break;

                case RelayDeviceType.LedFieldGreen:
                    stext = _rmMessage.GetString("strLedFieldGreen");
                    break;

                case RelayDeviceType.LedFieldYellow:
                    stext = _rmMessage.GetString("strLedFieldYellow");
                    break;

                case RelayDeviceType.LedFieldWhite:
                    stext = _rmMessage.GetString("strLedFieldWhite");
                    break;

                default:
                    throw new ArgumentOutOfRangeException("devType");
            }

            // AutoSize is turned back on so the label fits its new text. NormalizeFieldSize relies
            // on this, because it measures these natural widths before fixing them.
            labelField.AutoSize = true;
            labelField.Text = stext;
        }

        // Toggle field state.
        // (The variable '_fieldOn' should've been updated before by 'UpdateCtrls()'.)
        private void ToggleFieldState(int n)
        {
            // Relies on _fieldOn having been loaded by UpdateCtrls on the last show. The device
            // type is read again from the relay device so that the redrawn image matches the
            // current type.
            _fieldOn[n] = !_fieldOn[n];
            SetFieldBmp(n, _wizardData.RelayDevice.GetDeviceType(n), _fieldOn[n]);
        }

        // Center flow panel.
        private void CenterFlowPanel()
        {
            // Area for flow panel placing.
            int offsetTop = labelTitle.Location.Y + labelTitle.Height;
            // The free area starts below the title. With a page 600 by 400, a title ending at 50
            // and a panel 400 by 150, the result is X = (600 - 400) / 2 = 100 and Y = (350 - 150)
            // / 2 + 50 = 150. If the panel is larger than the area, the offset goes negative.
            int pageWidth = panelPage.Width;
            int pageHight = panelPage.Height - offsetTop;
            int flowWidth = flowPanelField.Width;
            int flowHeight = flowPanelField.Height;

            // Place.
            int pointX = (pageWidth - flowWidth) / 2;
            int pointY = (pageHight - flowHeight) / 2 + offsetTop;

            Point flowLocation = flowPanelField.Location;
            flowLocation.X = pointX;
            flowLocation.Y = pointY;
            flowPanelField.Location = flowLocation;
        }

        // Normalize field size.
        private void NormalizeFieldSize()
        {
            // In any case Field labels Length is 8.
            // Get max size.
            int maxWidth = 0;

            // Every one of the eight labels is measured, including those in hidden slots, and all
            // are set to the widest. This lines the fields up in the flow panel.
            for (int cnt = 0; cnt < MAX_FIELDS; cnt++)
            {
                Label labelField = GetFieldLabel(cnt);
                maxWidth = (labelField.Width > maxWidth) ? labelField.Width : maxWidth;
            }

            // Set normalized size.
            for (int cnt = 0; cnt < MAX_FIELDS; cnt++)
            {
                Label labelField = GetFieldLabel(cnt);

                // AutoSize must be off, or the label would resize itself to its text and the width
                // just set would not hold.
                labelField.AutoSize = false;
                labelField.Width = maxWidth;
            }
        }

        #endregion

        #region Variables
        
        /// <summary>
        /// Size of _fieldOn, the clamp of the device count and the label loops.
        /// </summary>
        private const int MAX_FIELDS = 8;

        #region Device data
        
        /// <summary>
        /// The shared wizard data handed in by the constructor. The relay device is read from it on
        /// each show and written to in UpdateWizardData.
        /// </summary>
        WizardData _wizardData;

        // (Only 'None' and 'LedField-' are applicated.)
        private bool[] _fieldOn = new bool[MAX_FIELDS];

        #endregion Device data

        #endregion
        /// <summary>
        /// Each picture's click handler passes its own fixed index, 0 to 7, to ToggleFieldState.
        /// </summary>
        private void pictField0_Click(object sender, EventArgs e)
        {
            ToggleFieldState(0);
        }

        private void pictField1_Click(object sender, EventArgs e)
        {
            ToggleFieldState(1);
        }

        private void pictField2_Click(object sender, EventArgs e)
        {
            ToggleFieldState(2);
        }

        private void pictField3_Click(object sender, EventArgs e)
        {
            ToggleFieldState(3);
        }

        private void pictField4_Click(object sender, EventArgs e)
        {
            ToggleFieldState(4);
        }

        private void pictField5_Click(object sender, EventArgs e)
        {
            ToggleFieldState(5);
        }

        private void pictField6_Click(object sender, EventArgs e)
        {
            ToggleFieldState(6);
        }

        private void pictField7_Click(object sender, EventArgs e)
        {
            ToggleFieldState(7);
        }
    }
}
