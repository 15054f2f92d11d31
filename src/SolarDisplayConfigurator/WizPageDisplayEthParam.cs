/*
 * A wizard page that edits a display's network settings: IP address, subnet mask, gateway, DNS and
 * DHCP. When it becomes visible it fills the boxes from the NetworkParameter stored in the shared
 * WizardData, or from the first display in the list if none is stored yet. Each address box is
 * checked on Validating with CmdParser.ParseIpAddress and flagged through the base page's error
 * markers; gateway and DNS may be left empty. TextChanged only clears errors. DoNext refuses to
 * advance while any box is flagged, and UpdateWizardData stores a new NetworkParam built from the
 * boxes.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Net;
using DALNOVAN.Config.Converter;
using SolarDisplayConfiguratorBase;

namespace SolarDisplayConfigurator
{
	/// <summary>
	/// Summary description for WizPageDisplayEthParam.
	/// </summary>
	public class WizPageDisplayEthParam : WizardPageBase
	{
        /// <summary>
        /// Shared wizard state; VisibleChanged reads it and UpdateWizardData writes its
        /// NetworkParameter.
        /// </summary>
        private WizardData        _wizardData;
        private System.ComponentModel.IContainer components;
        private Label labelTitle;
        private TextBox textBoxDns;
        private Label labelDns;
        private TextBox textBoxGateway;
        private Label labelGateway;
        private TextBox textBoxSubnetMask;
        private Label labelSubnetMask;
        private TextBox textBoxIpAdr;
        private Label labelIpAdr;
        private CheckBox checkBoxDhcp;

        public WizPageDisplayEthParam(WizardData data,string stepName) : base(stepName)
		{
			InitializeComponent();

            // Runs after InitializeComponent, so these localized tooltips replace any tooltip
            // texts set from the form resources.
            InitializeToolTip();

            // Must be set before the page becomes visible, because VisibleChanged dereferences it.
            _wizardData = data;
		}

        private void InitializeToolTip()
        {
            toolTip.SetToolTip(textBoxIpAdr, _rmMessage.GetString("strToolTipNetIpAddress"));
            toolTip.SetToolTip(textBoxSubnetMask, _rmMessage.GetString("strToolTipNetSubnetMask"));
            toolTip.SetToolTip(textBoxGateway, _rmMessage.GetString("strToolTipNetGateway"));
            toolTip.SetToolTip(textBoxDns, _rmMessage.GetString("strToolTipNetDns"));
        }

        private void WizPageDisplayEthParam_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible)
            {      
                // A stored network parameter takes precedence over the display's own values.
                if (null == _wizardData.NetworkParameter)
                {//no network connection
                    //init form with first display
                    EthDisplay disp = _wizardData.DisplayList[0] as EthDisplay;
                    // Requires DisplayList to be non-empty with an EthDisplay at index 0; the
                    // as-cast yields null for any other type.
                    textBoxIpAdr.Text = disp.IpAdr;
                    textBoxSubnetMask.Text = disp.SubnetMask;
                    textBoxDns.Text = disp.Dns1;
                    textBoxGateway.Text = disp.Gateway;
                    // Changing Checked raises CheckedChanged, which updates the read-only state
                    // and colours. If the value is unchanged the event does not fire and the
                    // current look stays.
                    checkBoxDhcp.Checked = disp.Dhcp;
                }
                else
                {
                    textBoxIpAdr.Text = _wizardData.NetworkParameter.IpAdr;
                    textBoxSubnetMask.Text = _wizardData.NetworkParameter.SubnetMask;
                    textBoxDns.Text = _wizardData.NetworkParameter.Dns;
                    textBoxGateway.Text = _wizardData.NetworkParameter.Gateway;
                    checkBoxDhcp.Checked = _wizardData.NetworkParameter.Dhcp;
                }               
            }
        }

        private void checkBoxDhcp_CheckedChanged(object sender, EventArgs e)
        {
            OnCheckDHCP(checkBoxDhcp.Checked);
        }

        /// <summary>
        /// Only clears errors, never sets them, so typing removes a marker once the text parses but
        /// raises no new marker part-way through an entry.
        /// </summary>
        private void textBoxIp_TextChanged(object sender, EventArgs e)
        {
            TextBox txtIp = (TextBox)sender;
            //nullable text entry
            bool isGtwOrDns = false;
            // Compares references to find which box raised the event; only gateway and DNS accept
            // empty text.
            if (txtIp == textBoxGateway || txtIp == textBoxDns)
            {
                isGtwOrDns = true;
            }
            //check if contents of textIp already ok
            if ((CmdParser.ParseIpAddress(txtIp.Text)) || 
                (isGtwOrDns && (txtIp.Text == "")))
            {
                //make error disappear
                ClearError(txtIp);     
            }
        }

        #region Validating
        private void textBoxIp_Validating(object sender, CancelEventArgs e)
        {
            TextBox txtIp = (TextBox)sender;
            ClearError(txtIp);  //make error disappear

            //nullable text entry
            bool isGtwOrDns = false;
            if (txtIp == textBoxGateway || txtIp == textBoxDns)
            {
                isGtwOrDns = true;
            }

            // e is never cancelled, so focus may still leave an invalid box. The error only blocks
            // DoNext and UpdateWizardData through HasError.
            if ((false == isGtwOrDns) || (txtIp.Text != ""))
            {
                if (!CmdParser.ParseIpAddress(txtIp.Text))
                {
                    SetError(txtIp,_rmMessage.GetString("strErrInvalidInput"));                        
                }             
            }
        }
        #endregion 


        #region Private methods
        /// <summary>
        /// Only the IP address, subnet mask and gateway boxes become read-only and greyed; the DNS
        /// box stays editable under DHCP.
        /// </summary>
        private void OnCheckDHCP(bool dhcpOn)
        {
            textBoxIpAdr.ReadOnly = dhcpOn;
            textBoxSubnetMask.ReadOnly = dhcpOn;
            textBoxGateway.ReadOnly = dhcpOn;       
            if (dhcpOn)
            {
                //dull color
                textBoxIpAdr.ForeColor = WizardData.ForeColorDisabled;
                textBoxIpAdr.BackColor = WizardData.BackColorDisabled;
                textBoxSubnetMask.ForeColor = WizardData.ForeColorDisabled;
                textBoxSubnetMask.BackColor = WizardData.BackColorDisabled;
                textBoxGateway.ForeColor = WizardData.ForeColorDisabled;
                textBoxGateway.BackColor = WizardData.BackColorDisabled;
            }
            else
            {
                // System color
                textBoxIpAdr.ForeColor = System.Drawing.SystemColors.ControlText;
                textBoxIpAdr.BackColor = System.Drawing.SystemColors.Window;
                textBoxSubnetMask.ForeColor = System.Drawing.SystemColors.ControlText;
                textBoxSubnetMask.BackColor = System.Drawing.SystemColors.Window;
                textBoxGateway.ForeColor = System.Drawing.SystemColors.ControlText;
                textBoxGateway.BackColor = System.Drawing.SystemColors.Window;
            }
        }
        #endregion


        #region Override
        /// <summary>
        /// Blocks navigation while any box is flagged; otherwise the base class decides.
        /// </summary>
        public override bool DoNext()
        {                        
            if (HasError())
            {
                return false;
            }
            return base.DoNext();
        }
        public override bool DoPrev()
        {
            return base.DoPrev();            
        }
        /// <summary>
        /// While any box is flagged this returns early and leaves the stored NetworkParameter
        /// unchanged.
        /// </summary>
        public override void UpdateWizardData()
        {
            if (HasError())
            {
                return;
            }
            // check if valid ip has been entered            
            string gateway = textBoxGateway.Text;
            string dns = textBoxDns.Text;
            if (gateway == "")
            {// gateway may be empty,fill with 0.0.0.0 (adress of this device according to rx)
                gateway = "0.0.0.0";
            }
            if (dns == "")
            {// dns may be empty,fill with zeros 0.0.0.0 (adress of this device according to rx)
                dns = "0.0.0.0";
            }
            // IP address and subnet mask are passed as typed. The new object replaces any earlier
            // one in the shared data.
            NetworkParam networkParam = new NetworkParam(textBoxIpAdr.Text,textBoxSubnetMask.Text,gateway,dns,checkBoxDhcp.Checked);
            _wizardData.NetworkParameter = networkParam;                                
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Checks the four boxes in a fixed order through the base page's per-control HasError and
        /// stops at the first flagged one.
        /// </summary>
        private bool HasError()
        {
            if (true == HasError(textBoxIpAdr))
            {
                return true;
            }
            if (true == HasError(textBoxSubnetMask))
            {
                return true;
            }
            if (true == HasError(textBoxGateway))
            {
                return true;
            }
            if (true == HasError(textBoxDns))
            {
                return true;
            }     
            return false;        
        }
        #endregion


        #region Component Designer generated code
       
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			// components is not assigned in this page's InitializeComponent, so this guard
			// normally skips and only the base disposal runs.
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WizPageDisplayEthParam));
            this.labelTitle = new System.Windows.Forms.Label();
            this.labelIpAdr = new System.Windows.Forms.Label();
            this.textBoxIpAdr = new System.Windows.Forms.TextBox();
            this.labelSubnetMask = new System.Windows.Forms.Label();
            this.textBoxSubnetMask = new System.Windows.Forms.TextBox();
            this.labelGateway = new System.Windows.Forms.Label();
            this.textBoxGateway = new System.Windows.Forms.TextBox();
            this.labelDns = new System.Windows.Forms.Label();
            this.textBoxDns = new System.Windows.Forms.TextBox();
            this.checkBoxDhcp = new System.Windows.Forms.CheckBox();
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
            this.buttonCancel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(228)))), ((int)(((byte)(247)))));
            this.buttonCancel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(241)))), ((int)(((byte)(251)))));
            this.errorProvider.SetIconAlignment(this.buttonCancel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("buttonCancel.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.buttonCancel, ((int)(resources.GetObject("buttonCancel.IconPadding"))));
            this.toolTip.SetToolTip(this.buttonCancel, resources.GetString("buttonCancel.ToolTip"));
            // 
            // panelPage
            // 
            resources.ApplyResources(this.panelPage, "panelPage");
            this.panelPage.Controls.Add(this.checkBoxDhcp);
            this.panelPage.Controls.Add(this.textBoxDns);
            this.panelPage.Controls.Add(this.labelDns);
            this.panelPage.Controls.Add(this.textBoxGateway);
            this.panelPage.Controls.Add(this.labelGateway);
            this.panelPage.Controls.Add(this.textBoxSubnetMask);
            this.panelPage.Controls.Add(this.labelSubnetMask);
            this.panelPage.Controls.Add(this.textBoxIpAdr);
            this.panelPage.Controls.Add(this.labelIpAdr);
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
            // labelIpAdr
            // 
            resources.ApplyResources(this.labelIpAdr, "labelIpAdr");
            this.errorProvider.SetError(this.labelIpAdr, resources.GetString("labelIpAdr.Error"));
            this.errorProvider.SetIconAlignment(this.labelIpAdr, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("labelIpAdr.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.labelIpAdr, ((int)(resources.GetObject("labelIpAdr.IconPadding"))));
            this.labelIpAdr.Name = "labelIpAdr";
            this.toolTip.SetToolTip(this.labelIpAdr, resources.GetString("labelIpAdr.ToolTip"));
            // 
            // textBoxIpAdr
            // 
            resources.ApplyResources(this.textBoxIpAdr, "textBoxIpAdr");
            this.errorProvider.SetError(this.textBoxIpAdr, resources.GetString("textBoxIpAdr.Error"));
            this.errorProvider.SetIconAlignment(this.textBoxIpAdr, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("textBoxIpAdr.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.textBoxIpAdr, ((int)(resources.GetObject("textBoxIpAdr.IconPadding"))));
            this.textBoxIpAdr.Name = "textBoxIpAdr";
            this.toolTip.SetToolTip(this.textBoxIpAdr, resources.GetString("textBoxIpAdr.ToolTip"));
            this.textBoxIpAdr.TextChanged += new System.EventHandler(this.textBoxIp_TextChanged);
            this.textBoxIpAdr.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxIp_Validating);
            // 
            // labelSubnetMask
            // 
            resources.ApplyResources(this.labelSubnetMask, "labelSubnetMask");
            this.errorProvider.SetError(this.labelSubnetMask, resources.GetString("labelSubnetMask.Error"));
            this.errorProvider.SetIconAlignment(this.labelSubnetMask, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("labelSubnetMask.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.labelSubnetMask, ((int)(resources.GetObject("labelSubnetMask.IconPadding"))));
            this.labelSubnetMask.Name = "labelSubnetMask";
            this.toolTip.SetToolTip(this.labelSubnetMask, resources.GetString("labelSubnetMask.ToolTip"));
            // 
            // textBoxSubnetMask
            // 
            resources.ApplyResources(this.textBoxSubnetMask, "textBoxSubnetMask");
            this.errorProvider.SetError(this.textBoxSubnetMask, resources.GetString("textBoxSubnetMask.Error"));
            this.errorProvider.SetIconAlignment(this.textBoxSubnetMask, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("textBoxSubnetMask.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.textBoxSubnetMask, ((int)(resources.GetObject("textBoxSubnetMask.IconPadding"))));
            this.textBoxSubnetMask.Name = "textBoxSubnetMask";
            this.toolTip.SetToolTip(this.textBoxSubnetMask, resources.GetString("textBoxSubnetMask.ToolTip"));
            this.textBoxSubnetMask.TextChanged += new System.EventHandler(this.textBoxIp_TextChanged);
            this.textBoxSubnetMask.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxIp_Validating);
            // 
            // labelGateway
            // 
            resources.ApplyResources(this.labelGateway, "labelGateway");
            this.errorProvider.SetError(this.labelGateway, resources.GetString("labelGateway.Error"));
            this.errorProvider.SetIconAlignment(this.labelGateway, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("labelGateway.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.labelGateway, ((int)(resources.GetObject("labelGateway.IconPadding"))));
            this.labelGateway.Name = "labelGateway";
            this.toolTip.SetToolTip(this.labelGateway, resources.GetString("labelGateway.ToolTip"));
            // 
            // textBoxGateway
            // 
            resources.ApplyResources(this.textBoxGateway, "textBoxGateway");
            this.errorProvider.SetError(this.textBoxGateway, resources.GetString("textBoxGateway.Error"));
            this.errorProvider.SetIconAlignment(this.textBoxGateway, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("textBoxGateway.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.textBoxGateway, ((int)(resources.GetObject("textBoxGateway.IconPadding"))));
            this.textBoxGateway.Name = "textBoxGateway";
            this.toolTip.SetToolTip(this.textBoxGateway, resources.GetString("textBoxGateway.ToolTip"));
            this.textBoxGateway.TextChanged += new System.EventHandler(this.textBoxIp_TextChanged);
            this.textBoxGateway.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxIp_Validating);
            // 
            // labelDns
            // 
            resources.ApplyResources(this.labelDns, "labelDns");
            this.errorProvider.SetError(this.labelDns, resources.GetString("labelDns.Error"));
            this.errorProvider.SetIconAlignment(this.labelDns, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("labelDns.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.labelDns, ((int)(resources.GetObject("labelDns.IconPadding"))));
            this.labelDns.Name = "labelDns";
            this.toolTip.SetToolTip(this.labelDns, resources.GetString("labelDns.ToolTip"));
            // 
            // textBoxDns
            // 
            resources.ApplyResources(this.textBoxDns, "textBoxDns");
            this.errorProvider.SetError(this.textBoxDns, resources.GetString("textBoxDns.Error"));
            this.errorProvider.SetIconAlignment(this.textBoxDns, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("textBoxDns.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.textBoxDns, ((int)(resources.GetObject("textBoxDns.IconPadding"))));
            this.textBoxDns.Name = "textBoxDns";
            this.toolTip.SetToolTip(this.textBoxDns, resources.GetString("textBoxDns.ToolTip"));
            this.textBoxDns.TextChanged += new System.EventHandler(this.textBoxIp_TextChanged);
            this.textBoxDns.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxIp_Validating);
            // 
            // checkBoxDhcp
            // 
            resources.ApplyResources(this.checkBoxDhcp, "checkBoxDhcp");
            this.errorProvider.SetError(this.checkBoxDhcp, resources.GetString("checkBoxDhcp.Error"));
            this.errorProvider.SetIconAlignment(this.checkBoxDhcp, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("checkBoxDhcp.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.checkBoxDhcp, ((int)(resources.GetObject("checkBoxDhcp.IconPadding"))));
            this.checkBoxDhcp.Name = "checkBoxDhcp";
            this.toolTip.SetToolTip(this.checkBoxDhcp, resources.GetString("checkBoxDhcp.ToolTip"));
            this.checkBoxDhcp.UseVisualStyleBackColor = true;
            this.checkBoxDhcp.CheckedChanged += new System.EventHandler(this.checkBoxDhcp_CheckedChanged);
            // 
            // WizPageDisplayEthParam
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "WizPageDisplayEthParam";
            this.toolTip.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.VisibleChanged += new System.EventHandler(this.WizPageDisplayEthParam_VisibleChanged);
            this.panelPage.ResumeLayout(false);
            this.panelPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.panelBottom.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

        #endregion
    }
}
