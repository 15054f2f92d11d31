namespace SolarDisplayConfigurator
{
    partial class WizPageConfiguration
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WizPageConfiguration));
            this.timerConfigProgress = new System.Windows.Forms.Timer(this.components);
            this.progressBarConfig = new System.Windows.Forms.ProgressBar();
            this.labelTitle = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.labelProgress = new System.Windows.Forms.Label();
            this.timerContinueConfig = new System.Windows.Forms.Timer(this.components);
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
            this.panelPage.Controls.Add(this.labelProgress);
            this.panelPage.Controls.Add(this.label1);
            this.panelPage.Controls.Add(this.labelTitle);
            this.panelPage.Controls.Add(this.progressBarConfig);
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
            // timerConfigProgress
            // 
            this.timerConfigProgress.Interval = 500;
            this.timerConfigProgress.Tick += new System.EventHandler(this.timerConfigProgress_Tick);
            // 
            // progressBarConfig
            // 
            resources.ApplyResources(this.progressBarConfig, "progressBarConfig");
            this.errorProvider.SetError(this.progressBarConfig, resources.GetString("progressBarConfig.Error"));
            this.errorProvider.SetIconAlignment(this.progressBarConfig, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("progressBarConfig.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.progressBarConfig, ((int)(resources.GetObject("progressBarConfig.IconPadding"))));
            this.progressBarConfig.Name = "progressBarConfig";
            this.toolTip.SetToolTip(this.progressBarConfig, resources.GetString("progressBarConfig.ToolTip"));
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
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.errorProvider.SetError(this.label1, resources.GetString("label1.Error"));
            this.errorProvider.SetIconAlignment(this.label1, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label1.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.label1, ((int)(resources.GetObject("label1.IconPadding"))));
            this.label1.Name = "label1";
            this.toolTip.SetToolTip(this.label1, resources.GetString("label1.ToolTip"));
            // 
            // labelProgress
            // 
            resources.ApplyResources(this.labelProgress, "labelProgress");
            this.errorProvider.SetError(this.labelProgress, resources.GetString("labelProgress.Error"));
            this.errorProvider.SetIconAlignment(this.labelProgress, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("labelProgress.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.labelProgress, ((int)(resources.GetObject("labelProgress.IconPadding"))));
            this.labelProgress.Name = "labelProgress";
            this.toolTip.SetToolTip(this.labelProgress, resources.GetString("labelProgress.ToolTip"));
            // 
            // timerContinueConfig
            // 
            this.timerContinueConfig.Interval = 500;
            this.timerContinueConfig.Tick += new System.EventHandler(this.timerContinueConfig_Tick);
            // 
            // WizPageConfiguration
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "WizPageConfiguration";
            this.toolTip.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.VisibleChanged += new System.EventHandler(this.WizPageConfiguration_VisibleChanged);
            this.panelPage.ResumeLayout(false);
            this.panelPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.panelBottom.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Ticks every 500 ms to poll transfer progress.
        /// </summary>
        private System.Windows.Forms.Timer timerConfigProgress;
        private System.Windows.Forms.ProgressBar progressBarConfig;
        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label labelProgress;
        /// <summary>
        /// A one-shot 500 ms delay before continuing with the next display after a transfer
        /// finishes.
        /// </summary>
        private System.Windows.Forms.Timer timerContinueConfig;
    }
}
