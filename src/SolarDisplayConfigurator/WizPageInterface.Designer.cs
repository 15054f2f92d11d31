namespace SolarDisplayConfigurator
{
    partial class WizPageInterface
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WizPageInterface));
            this.radioButtonEth = new System.Windows.Forms.RadioButton();
            this.labelTitle = new System.Windows.Forms.Label();
            this.radioButtonRS232 = new System.Windows.Forms.RadioButton();
            this.radioButtonDummy = new System.Windows.Forms.RadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.panelBottom.SuspendLayout();
            this.panelPage.SuspendLayout();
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
            this.panelPage.Controls.Add(this.radioButtonDummy);
            this.panelPage.Controls.Add(this.radioButtonRS232);
            this.panelPage.Controls.Add(this.radioButtonEth);
            this.panelPage.Controls.Add(this.labelTitle);
            this.errorProvider.SetError(this.panelPage, resources.GetString("panelPage.Error"));
            this.errorProvider.SetIconAlignment(this.panelPage, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("panelPage.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.panelPage, ((int)(resources.GetObject("panelPage.IconPadding"))));
            this.toolTip.SetToolTip(this.panelPage, resources.GetString("panelPage.ToolTip"));
            this.panelPage.MouseEnter += new System.EventHandler(this.panelPage_MouseEnter);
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
            // radioButtonEth
            // 
            resources.ApplyResources(this.radioButtonEth, "radioButtonEth");
            this.radioButtonEth.BackColor = System.Drawing.Color.White;
            this.errorProvider.SetError(this.radioButtonEth, resources.GetString("radioButtonEth.Error"));
            this.radioButtonEth.FlatAppearance.BorderColor = System.Drawing.Color.LightGray;
            this.radioButtonEth.FlatAppearance.BorderSize = 0;
            this.radioButtonEth.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(228)))), ((int)(((byte)(247)))));
            this.radioButtonEth.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(228)))), ((int)(((byte)(247)))));
            this.radioButtonEth.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(241)))), ((int)(((byte)(251)))));
            this.radioButtonEth.ForeColor = System.Drawing.SystemColors.ControlText;
            this.errorProvider.SetIconAlignment(this.radioButtonEth, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("radioButtonEth.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.radioButtonEth, ((int)(resources.GetObject("radioButtonEth.IconPadding"))));
            this.radioButtonEth.Image = global::SafetyDisplayConfigurator.Properties.Resources.icons8_internetkabel_eingeschaltet_40_50;
            this.radioButtonEth.Name = "radioButtonEth";
            this.radioButtonEth.TabStop = true;
            this.toolTip.SetToolTip(this.radioButtonEth, resources.GetString("radioButtonEth.ToolTip"));
            this.radioButtonEth.UseVisualStyleBackColor = false;
            this.radioButtonEth.CheckedChanged += new System.EventHandler(this.RadioInterfaceCheckChanged);
            this.radioButtonEth.MouseEnter += new System.EventHandler(this.RadioInterfaceMouseEnter);
            // 
            // radioButtonRS232
            // 
            resources.ApplyResources(this.radioButtonRS232, "radioButtonRS232");
            this.radioButtonRS232.BackColor = System.Drawing.Color.White;
            this.errorProvider.SetError(this.radioButtonRS232, resources.GetString("radioButtonRS232.Error"));
            this.radioButtonRS232.FlatAppearance.BorderColor = System.Drawing.Color.LightGray;
            this.radioButtonRS232.FlatAppearance.BorderSize = 0;
            this.radioButtonRS232.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(228)))), ((int)(((byte)(247)))));
            this.radioButtonRS232.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(228)))), ((int)(((byte)(247)))));
            this.radioButtonRS232.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(241)))), ((int)(((byte)(251)))));
            this.errorProvider.SetIconAlignment(this.radioButtonRS232, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("radioButtonRS232.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.radioButtonRS232, ((int)(resources.GetObject("radioButtonRS232.IconPadding"))));
            this.radioButtonRS232.Image = global::SafetyDisplayConfigurator.Properties.Resources.Usb_Bluetooth_40_50_30;
            this.radioButtonRS232.Name = "radioButtonRS232";
            this.radioButtonRS232.TabStop = true;
            this.toolTip.SetToolTip(this.radioButtonRS232, resources.GetString("radioButtonRS232.ToolTip"));
            this.radioButtonRS232.UseVisualStyleBackColor = false;
            this.radioButtonRS232.CheckedChanged += new System.EventHandler(this.RadioInterfaceCheckChanged);
            this.radioButtonRS232.MouseEnter += new System.EventHandler(this.RadioInterfaceMouseEnter);
            // 
            // radioButtonDummy
            // 
            resources.ApplyResources(this.radioButtonDummy, "radioButtonDummy");
            this.errorProvider.SetError(this.radioButtonDummy, resources.GetString("radioButtonDummy.Error"));
            this.errorProvider.SetIconAlignment(this.radioButtonDummy, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("radioButtonDummy.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.radioButtonDummy, ((int)(resources.GetObject("radioButtonDummy.IconPadding"))));
            this.radioButtonDummy.Name = "radioButtonDummy";
            this.radioButtonDummy.TabStop = true;
            this.toolTip.SetToolTip(this.radioButtonDummy, resources.GetString("radioButtonDummy.ToolTip"));
            this.radioButtonDummy.UseVisualStyleBackColor = true;
            // 
            // WizPageInterface
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "WizPageInterface";
            this.toolTip.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.VisibleChanged += new System.EventHandler(this.WizPageInterface_VisibleChanged);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.panelBottom.ResumeLayout(false);
            this.panelPage.ResumeLayout(false);
            this.panelPage.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.RadioButton radioButtonEth;
        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.RadioButton radioButtonRS232;
        private System.Windows.Forms.RadioButton radioButtonDummy;
    }
}
