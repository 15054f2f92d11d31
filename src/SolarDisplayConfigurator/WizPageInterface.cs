/*
 * Lets the user choose how the display is connected and turns that choice into the chain of wizard
 * pages that follows. When the page becomes visible, the radio buttons are restored from the
 * shared WizardData, and SetDisplayInterface derives _dispInterface and the page chain from
 * whichever button is checked. Checking Ethernet or RS232 sets the chain and, unless _lockAutoNext
 * is set, moves on at once through the next-button handler. Hovering a radio button previews its
 * chain, and hovering the page panel restores the chain of the checked button. UpdateWizardData
 * copies the derived interface back to WizardData.
 */
using System;
using System.Windows.Forms;
using SafetyDisplayConfigurator;
using SolarDisplayConfiguratorBase;

namespace SolarDisplayConfigurator
{
    // Display interface selection page
    public partial class WizPageInterface : WizardPageBase
    {
        /// <summary>
        /// Shared wizard state: ConfigMode picks the chain tail, and DispInterface is both restored
        /// from and written back to.
        /// </summary>
        WizardData _wizardData;
        #region constructor
        public WizPageInterface(WizardData data, string stepName)
            :
            base(stepName)
        {
            InitializeComponent();
            // Must follow InitializeComponent, because it overrides the resource tooltips set
            // there; only Ethernet and RS232 get message-based tooltips.
            InitializeToolTip();
            _wizardData = data;
        }
        #endregion

        #region initialization
        // initialize tooltips
        private void InitializeToolTip()
        {
            toolTip.SetToolTip(radioButtonEth, _rmMessage.GetString("strToolTipDispInterfaceEth"));
            toolTip.SetToolTip(radioButtonRS232, _rmMessage.GetString("strToolTipDispInterfaceRS232"));
        }
        #endregion

        #region event handlers
        // event handler after the page is shown or after this page is hidden
        private void WizPageInterface_VisibleChanged(object sender, EventArgs e)
        {
            // Hiding the page does nothing; the selection reaches WizardData only through
            // UpdateWizardData.
            if (Visible)
            {
                // Restoring must come first so that SetDisplayInterface reads the restored check
                // state.
                UpdateDispInterfaceButtons();
                SetDisplayInterface();
            }
        }
        #endregion

        #region public override methods
        // do next page action
        public override bool DoNext()
        {
            // jump to next page
            return base.DoNext();
        }
        // do previous page action
        public override bool DoPrev()
        {
            // jump to prev. page
            return base.DoPrev();
        }
        // update wizard data
        public override void UpdateWizardData()
        {
            // Stays None if no button was ever found checked, since that is the initial value.
            _wizardData.DispInterface = _dispInterface;
        }

        /// <summary>
        /// Enable or disable previous/next buttons.
        /// </summary>
        /// <param name="enable">indicates whether to enable or disable the buttons.</param>
        protected override void EnableNavBtns(bool enable)
        {
            base.EnableNavBtns(enable);
            if (enable)
            {   // enable
                SetDisplayInterface();
                // Next stays enabled only for Ethernet or RS232; if nothing is checked, the
                // previous _dispInterface is kept and decides.
                buttonNext.Enabled = _dispInterface != DisplayInterfaceType.None;
            }
        }
        #endregion

        #region private methods
        // event handler after the check state of the radio buttons changed
        private void RadioInterfaceCheckChanged(object sender, EventArgs e)
        {
            var rb = sender as RadioButton;
            // The dummy button returns early, so it neither refreshes navigation nor
            // auto-advances.
            if (rb == radioButtonDummy)
            {
                return;    
            }

            // Runs for both the button losing and the one gaining the check; only the gaining one
            // goes on below.
            EnableNavBtns(true);
            if (rb.Checked)
            {
                SetDisplayInterface();
                // The lock is held while UpdateDispInterfaceButtons restores the selection, so
                // showing the page does not jump straight past it.
                if (!_lockAutoNext)
                {
                    // Acts as if the user had clicked Next.
                    buttonNext_Click(null, null);
                }
            }
            
        }
        // event handler after moving the mouse over the radio buttons
        private void RadioInterfaceMouseEnter(object sender, EventArgs e)
        {
            // Changes only the page chain, not _dispInterface, so the panel's MouseEnter can undo
            // the preview.
            SetNextPageChainPart(sender as RadioButton);
        }
        // event handler after moving the mouse over the complete page
        private void panelPage_MouseEnter(object sender, EventArgs e)
        {
            SetDisplayInterface();
        }
        // set the currently active interface
        private void SetDisplayInterface()
        {
            // With no button checked, neither _dispInterface nor the chain changes.
            if (radioButtonEth.Checked)
            {
                _dispInterface = DisplayInterfaceType.Ethernet;
                SetNextPageChainPart(radioButtonEth);
            }
            else if (radioButtonRS232.Checked)
            {
                _dispInterface = DisplayInterfaceType.RS232;
                SetNextPageChainPart(radioButtonRS232);
            }
            else if (radioButtonDummy.Checked)
            {
                _dispInterface = DisplayInterfaceType.None;
                SetNextPageChainPart(radioButtonDummy);
            }
        }
        // set the page chain depending on the checked setting
        private void SetNextPageChainPart(RadioButton radioBtn)
        {
            // While the page is invalid, the chain is left as it is.
            if (!IsPageValid)
            {
                return;
            }

            if (radioBtn == radioButtonEth)
            {
                // In Configuration mode this grows to WizPageSearchEth, WizPageDisplayEthParam,
                // then the configuration part; Brightness and Value append their own part directly
                // after the search page.
                var nextPages = new Type[] { typeof(WizPageSearchEth) };
                var dispPages = new Type[] { typeof(WizPageDisplayEthParam) };
                if (_wizardData.ConfigMode == XCAConfigModeType.Configuration)
                {
                    nextPages = WizardApplicationContext.AppendPageChain(nextPages, dispPages);
                    nextPages = WizardApplicationContext.AppendPageChain(nextPages, XCAChainDef.ChainPartConfiguration(""));
                }
                else if (_wizardData.ConfigMode == XCAConfigModeType.Brightness)
                {
                    nextPages = WizardApplicationContext.AppendPageChain(nextPages, XCAChainDef.ChainPartBrightness(""));
                }
                else if (_wizardData.ConfigMode == XCAConfigModeType.Value)
                {
                    nextPages = WizardApplicationContext.AppendPageChain(nextPages, XCAChainDef.ChainPartValue);
                }
                else
                {
                    // Any other ConfigMode throws before the chain is touched.
                    throw new NotImplementedException();
                }
                // The first call with null clears the previous chain, and the second installs the
                // new one, both anchored at PrevPage.
                SetPageChain(null, 0, PrevPage, null);
                SetPageChain(nextPages, 0, PrevPage, null);
            }
            else if (radioBtn == radioButtonRS232)
            {
                // Same as Ethernet, but without a display parameter page between search and the
                // mode part.
                var nextPages = new Type[] { typeof(WizPageSearchCom) };
                if (_wizardData.ConfigMode == XCAConfigModeType.Configuration)
                {
                    nextPages = WizardApplicationContext.AppendPageChain(nextPages, XCAChainDef.ChainPartConfiguration(""));
                }
                else if (_wizardData.ConfigMode == XCAConfigModeType.Brightness)
                {
                    nextPages = WizardApplicationContext.AppendPageChain(nextPages, XCAChainDef.ChainPartBrightness(""));
                }
                else if (_wizardData.ConfigMode == XCAConfigModeType.Value)
                {
                    nextPages = WizardApplicationContext.AppendPageChain(nextPages, XCAChainDef.ChainPartValue);
                }
                else
                {
                    throw new NotImplementedException();
                }
                SetPageChain(null, 0, PrevPage, null);
                SetPageChain(nextPages, 0, PrevPage, null);
            }
            else if (radioBtn == radioButtonDummy)
            {
                // Only clears the chain, so no pages follow the dummy choice.
                SetPageChain(null, 0, PrevPage, null);
            }
            else
            {   // not implemented
                throw new NotImplementedException("RadioButton");
            }
        }

        // update the display interface buttons
        private void UpdateDispInterfaceButtons()
        {
            // Setting Checked below raises CheckedChanged; the lock stops those events from
            // auto-advancing.
            _lockAutoNext = true;
            // clear the buttons
            radioButtonEth.Checked = false;
            radioButtonRS232.Checked = false;
            // the interface is not detectable. So use the current selection
            var interfaceType = _wizardData.DispInterface;
            if (interfaceType == DisplayInterfaceType.Ethernet)
            {
                radioButtonEth.Checked = true;
            }
            else if (interfaceType == DisplayInterfaceType.RS232)
            {
                radioButtonRS232.Checked = true;
            }
            else if (interfaceType == DisplayInterfaceType.None)
            {
                radioButtonDummy.Checked = true;
            }
            else
            {   // unknown interface type
                // Throwing here skips the unlock below, so _lockAutoNext stays true.
                throw new ArgumentException("DisplayInterfaceType");
            }
            _lockAutoNext = false;
        }
        #endregion

        #region private member
        DisplayInterfaceType _dispInterface = DisplayInterfaceType.None;
        /// <summary>
        /// Starts locked, so no auto-advance can happen before the first restore has completed.
        /// </summary>
        bool _lockAutoNext = true;
        #endregion

    }
}
