namespace SolarDisplayConfigurator
{
    partial class BrightnessTestDlg
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing && (_configurator != null))
            {
                _configurator.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.progressBarTransmit = new System.Windows.Forms.ProgressBar();
            this.pictureBoxPC = new System.Windows.Forms.PictureBox();
            this.pictureBoxDisplay = new System.Windows.Forms.PictureBox();
            this.timerProgressTransmit = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPC)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDisplay)).BeginInit();
            this.SuspendLayout();
            // 
            // progressBarTransmit
            // 
            this.progressBarTransmit.Location = new System.Drawing.Point(70, 24);
            this.progressBarTransmit.Name = "progressBarTransmit";
            this.progressBarTransmit.Size = new System.Drawing.Size(180, 16);
            // 
            // pictureBoxPC
            // 
            this.pictureBoxPC.Image = global::SafetyDisplayConfigurator.Properties.Resources.icons8_laptop_40;
            this.pictureBoxPC.Location = new System.Drawing.Point(12, 12);
            this.pictureBoxPC.Name = "pictureBoxPC";
            this.pictureBoxPC.Size = new System.Drawing.Size(40, 40);
            this.pictureBoxPC.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBoxPC.TabStop = false;
            // 
            // pictureBoxDisplay
            // 
            this.pictureBoxDisplay.Image = global::SafetyDisplayConfigurator.Properties.Resources.NumDisp_Blue;
            this.pictureBoxDisplay.Location = new System.Drawing.Point(268, 12);
            this.pictureBoxDisplay.Name = "pictureBoxDisplay";
            this.pictureBoxDisplay.Size = new System.Drawing.Size(40, 40);
            this.pictureBoxDisplay.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBoxDisplay.TabStop = false;
            // 
            // timerProgressTransmit
            // 
            this.timerProgressTransmit.Interval = 500;
            this.timerProgressTransmit.Tick += new System.EventHandler(this.timerProgressTransmit_Tick);
            // 
            // BrightnessTestDlg
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(320, 64);
            this.ControlBox = false;
            this.Controls.Add(this.pictureBoxDisplay);
            this.Controls.Add(this.pictureBoxPC);
            this.Controls.Add(this.progressBarTransmit);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BrightnessTestDlg";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.VisibleChanged += new System.EventHandler(this.BrightnessTestDlg_VisibleChanged);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPC)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDisplay)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ProgressBar progressBarTransmit;
        private System.Windows.Forms.PictureBox pictureBoxPC;
        private System.Windows.Forms.PictureBox pictureBoxDisplay;
        private System.Windows.Forms.Timer timerProgressTransmit;
    }
}
