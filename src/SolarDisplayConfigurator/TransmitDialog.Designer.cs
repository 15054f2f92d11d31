namespace SolarDisplayConfigurator
{
    partial class TransmitDialog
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TransmitDialog));
            this.progressBarTransmit = new System.Windows.Forms.ProgressBar();
            this.pictureBoxPC = new System.Windows.Forms.PictureBox();
            this.pictureBoxDisplay = new System.Windows.Forms.PictureBox();
            this.labelComment = new System.Windows.Forms.Label();
            this.timerProgressTransmit = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPC)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDisplay)).BeginInit();
            this.SuspendLayout();
            // 
            // progressBarTransmit
            // 
            resources.ApplyResources(this.progressBarTransmit, "progressBarTransmit");
            this.progressBarTransmit.Name = "progressBarTransmit";
            // 
            // pictureBoxPC
            // 
            this.pictureBoxPC.Image = global::SafetyDisplayConfigurator.Properties.Resources.icons8_laptop_40;
            resources.ApplyResources(this.pictureBoxPC, "pictureBoxPC");
            this.pictureBoxPC.Name = "pictureBoxPC";
            this.pictureBoxPC.TabStop = false;
            // 
            // pictureBoxDisplay
            // 
            this.pictureBoxDisplay.Image = global::SafetyDisplayConfigurator.Properties.Resources.NumDisp_Blue;
            resources.ApplyResources(this.pictureBoxDisplay, "pictureBoxDisplay");
            this.pictureBoxDisplay.Name = "pictureBoxDisplay";
            this.pictureBoxDisplay.TabStop = false;
            // 
            // labelComment
            // 
            resources.ApplyResources(this.labelComment, "labelComment");
            this.labelComment.Name = "labelComment";
            // 
            // timerProgressTransmit
            // 
            this.timerProgressTransmit.Interval = 500;
            this.timerProgressTransmit.Tick += new System.EventHandler(this.timerProgressTransmit_Tick);
            // 
            // TransmitDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ControlBox = false;
            this.Controls.Add(this.labelComment);
            this.Controls.Add(this.pictureBoxDisplay);
            this.Controls.Add(this.pictureBoxPC);
            this.Controls.Add(this.progressBarTransmit);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TransmitDialog";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.TransmitDialog_Load);
            this.VisibleChanged += new System.EventHandler(this.TransmitDialog_VisibleChanged);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPC)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDisplay)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ProgressBar progressBarTransmit;
        private System.Windows.Forms.PictureBox pictureBoxPC;
        private System.Windows.Forms.PictureBox pictureBoxDisplay;
        private System.Windows.Forms.Label labelComment;
        private System.Windows.Forms.Timer timerProgressTransmit;
    }
}
