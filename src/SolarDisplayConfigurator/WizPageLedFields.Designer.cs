namespace SolarDisplayConfigurator
{
    partial class WizPageLedFields
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Designer
        // Dispose.
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        // This method is required for Designer support
        // Do not modify the contents of this method with the code editor.
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WizPageLedFields));
            this.labelTitle = new System.Windows.Forms.Label();
            this.flowPanelField = new System.Windows.Forms.FlowLayoutPanel();
            this.tabField0 = new System.Windows.Forms.TableLayoutPanel();
            this.pictField0 = new System.Windows.Forms.PictureBox();
            this.labelField0 = new System.Windows.Forms.Label();
            this.tabField1 = new System.Windows.Forms.TableLayoutPanel();
            this.pictField1 = new System.Windows.Forms.PictureBox();
            this.labelField1 = new System.Windows.Forms.Label();
            this.tabField2 = new System.Windows.Forms.TableLayoutPanel();
            this.pictField2 = new System.Windows.Forms.PictureBox();
            this.labelField2 = new System.Windows.Forms.Label();
            this.tabField3 = new System.Windows.Forms.TableLayoutPanel();
            this.pictField3 = new System.Windows.Forms.PictureBox();
            this.labelField3 = new System.Windows.Forms.Label();
            this.tabField4 = new System.Windows.Forms.TableLayoutPanel();
            this.pictField4 = new System.Windows.Forms.PictureBox();
            this.labelField4 = new System.Windows.Forms.Label();
            this.tabField5 = new System.Windows.Forms.TableLayoutPanel();
            this.pictField5 = new System.Windows.Forms.PictureBox();
            this.labelField5 = new System.Windows.Forms.Label();
            this.tabField6 = new System.Windows.Forms.TableLayoutPanel();
            this.pictField6 = new System.Windows.Forms.PictureBox();
            this.labelField6 = new System.Windows.Forms.Label();
            this.tabField7 = new System.Windows.Forms.TableLayoutPanel();
            this.pictField7 = new System.Windows.Forms.PictureBox();
            this.labelField7 = new System.Windows.Forms.Label();
            this.panelPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.panelBottom.SuspendLayout();
            this.flowPanelField.SuspendLayout();
            this.tabField0.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictField0)).BeginInit();
            this.tabField1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictField1)).BeginInit();
            this.tabField2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictField2)).BeginInit();
            this.tabField3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictField3)).BeginInit();
            this.tabField4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictField4)).BeginInit();
            this.tabField5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictField5)).BeginInit();
            this.tabField6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictField6)).BeginInit();
            this.tabField7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictField7)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            this.buttonCancel.FlatAppearance.BorderColor = System.Drawing.Color.LightGray;
            this.buttonCancel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(228)))), ((int)(((byte)(247)))));
            this.buttonCancel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(241)))), ((int)(((byte)(251)))));
            // 
            // panelPage
            // 
            this.panelPage.Controls.Add(this.flowPanelField);
            this.panelPage.Controls.Add(this.labelTitle);
            // 
            // buttonNext
            // 
            this.buttonNext.FlatAppearance.BorderColor = System.Drawing.Color.LightGray;
            this.buttonNext.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(228)))), ((int)(((byte)(247)))));
            this.buttonNext.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(241)))), ((int)(((byte)(251)))));
            // 
            // buttonBack
            // 
            this.buttonBack.FlatAppearance.BorderColor = System.Drawing.Color.LightGray;
            this.buttonBack.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(228)))), ((int)(((byte)(247)))));
            this.buttonBack.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(241)))), ((int)(((byte)(251)))));
            // 
            // labelTitle
            // 
            resources.ApplyResources(this.labelTitle, "labelTitle");
            this.labelTitle.Name = "labelTitle";
            // 
            // flowPanelField
            // 
            resources.ApplyResources(this.flowPanelField, "flowPanelField");
            this.flowPanelField.Controls.Add(this.tabField0);
            this.flowPanelField.Controls.Add(this.tabField1);
            this.flowPanelField.Controls.Add(this.tabField2);
            this.flowPanelField.Controls.Add(this.tabField3);
            this.flowPanelField.Controls.Add(this.tabField4);
            this.flowPanelField.Controls.Add(this.tabField5);
            this.flowPanelField.Controls.Add(this.tabField6);
            this.flowPanelField.Controls.Add(this.tabField7);
            this.flowPanelField.Name = "flowPanelField";
            // 
            // tabField0
            // 
            resources.ApplyResources(this.tabField0, "tabField0");
            this.tabField0.Controls.Add(this.pictField0, 0, 0);
            this.tabField0.Controls.Add(this.labelField0, 1, 0);
            this.tabField0.Name = "tabField0";
            // 
            // pictField0
            // 
            resources.ApplyResources(this.pictField0, "pictField0");
            this.pictField0.Image = global::SafetyDisplayConfigurator.Properties.Resources.LedOff;
            this.pictField0.Name = "pictField0";
            this.pictField0.TabStop = false;
            this.pictField0.Click += new System.EventHandler(this.pictField0_Click);
            // 
            // labelField0
            // 
            resources.ApplyResources(this.labelField0, "labelField0");
            this.labelField0.Name = "labelField0";
            // 
            // tabField1
            // 
            resources.ApplyResources(this.tabField1, "tabField1");
            this.tabField1.Controls.Add(this.pictField1, 0, 0);
            this.tabField1.Controls.Add(this.labelField1, 1, 0);
            this.tabField1.Name = "tabField1";
            // 
            // pictField1
            // 
            resources.ApplyResources(this.pictField1, "pictField1");
            this.pictField1.Image = global::SafetyDisplayConfigurator.Properties.Resources.LedOff;
            this.pictField1.Name = "pictField1";
            this.pictField1.TabStop = false;
            this.pictField1.Click += new System.EventHandler(this.pictField1_Click);
            // 
            // labelField1
            // 
            resources.ApplyResources(this.labelField1, "labelField1");
            this.labelField1.Name = "labelField1";
            // 
            // tabField2
            // 
            resources.ApplyResources(this.tabField2, "tabField2");
            this.tabField2.Controls.Add(this.pictField2, 0, 0);
            this.tabField2.Controls.Add(this.labelField2, 1, 0);
            this.tabField2.Name = "tabField2";
            // 
            // pictField2
            // 
            resources.ApplyResources(this.pictField2, "pictField2");
            this.pictField2.Image = global::SafetyDisplayConfigurator.Properties.Resources.LedOff;
            this.pictField2.Name = "pictField2";
            this.pictField2.TabStop = false;
            this.pictField2.Click += new System.EventHandler(this.pictField2_Click);
            // 
            // labelField2
            // 
            resources.ApplyResources(this.labelField2, "labelField2");
            this.labelField2.Name = "labelField2";
            // 
            // tabField3
            // 
            resources.ApplyResources(this.tabField3, "tabField3");
            this.tabField3.Controls.Add(this.pictField3, 0, 0);
            this.tabField3.Controls.Add(this.labelField3, 1, 0);
            this.tabField3.Name = "tabField3";
            // 
            // pictField3
            // 
            resources.ApplyResources(this.pictField3, "pictField3");
            this.pictField3.Image = global::SafetyDisplayConfigurator.Properties.Resources.LedOff;
            this.pictField3.Name = "pictField3";
            this.pictField3.TabStop = false;
            this.pictField3.Click += new System.EventHandler(this.pictField3_Click);
            // 
            // labelField3
            // 
            resources.ApplyResources(this.labelField3, "labelField3");
            this.labelField3.Name = "labelField3";
            // 
            // tabField4
            // 
            resources.ApplyResources(this.tabField4, "tabField4");
            this.tabField4.Controls.Add(this.pictField4, 0, 0);
            this.tabField4.Controls.Add(this.labelField4, 1, 0);
            this.tabField4.Name = "tabField4";
            // 
            // pictField4
            // 
            resources.ApplyResources(this.pictField4, "pictField4");
            this.pictField4.Image = global::SafetyDisplayConfigurator.Properties.Resources.LedOff;
            this.pictField4.Name = "pictField4";
            this.pictField4.TabStop = false;
            this.pictField4.Click += new System.EventHandler(this.pictField4_Click);
            // 
            // labelField4
            // 
            resources.ApplyResources(this.labelField4, "labelField4");
            this.labelField4.Name = "labelField4";
            // 
            // tabField5
            // 
            resources.ApplyResources(this.tabField5, "tabField5");
            this.tabField5.Controls.Add(this.pictField5, 0, 0);
            this.tabField5.Controls.Add(this.labelField5, 1, 0);
            this.tabField5.Name = "tabField5";
            // 
            // pictField5
            // 
            resources.ApplyResources(this.pictField5, "pictField5");
            this.pictField5.Image = global::SafetyDisplayConfigurator.Properties.Resources.LedOff;
            this.pictField5.Name = "pictField5";
            this.pictField5.TabStop = false;
            this.pictField5.Click += new System.EventHandler(this.pictField5_Click);
            // 
            // labelField5
            // 
            resources.ApplyResources(this.labelField5, "labelField5");
            this.labelField5.Name = "labelField5";
            // 
            // tabField6
            // 
            resources.ApplyResources(this.tabField6, "tabField6");
            this.tabField6.Controls.Add(this.pictField6, 0, 0);
            this.tabField6.Controls.Add(this.labelField6, 1, 0);
            this.tabField6.Name = "tabField6";
            // 
            // pictField6
            // 
            resources.ApplyResources(this.pictField6, "pictField6");
            this.pictField6.Image = global::SafetyDisplayConfigurator.Properties.Resources.LedOff;
            this.pictField6.Name = "pictField6";
            this.pictField6.TabStop = false;
            this.pictField6.Click += new System.EventHandler(this.pictField6_Click);
            // 
            // labelField6
            // 
            resources.ApplyResources(this.labelField6, "labelField6");
            this.labelField6.Name = "labelField6";
            // 
            // tabField7
            // 
            resources.ApplyResources(this.tabField7, "tabField7");
            this.tabField7.Controls.Add(this.pictField7, 0, 0);
            this.tabField7.Controls.Add(this.labelField7, 1, 0);
            this.tabField7.Name = "tabField7";
            // 
            // pictField7
            // 
            resources.ApplyResources(this.pictField7, "pictField7");
            this.pictField7.Image = global::SafetyDisplayConfigurator.Properties.Resources.LedOff;
            this.pictField7.Name = "pictField7";
            this.pictField7.TabStop = false;
            this.pictField7.Click += new System.EventHandler(this.pictField7_Click);
            // 
            // labelField7
            // 
            resources.ApplyResources(this.labelField7, "labelField7");
            this.labelField7.Name = "labelField7";
            // 
            // WizPageLedFields
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "WizPageLedFields";
            this.VisibleChanged += new System.EventHandler(this.WizPageLedFields_VisibleChanged);
            this.panelPage.ResumeLayout(false);
            this.panelPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.panelBottom.ResumeLayout(false);
            this.flowPanelField.ResumeLayout(false);
            this.flowPanelField.PerformLayout();
            this.tabField0.ResumeLayout(false);
            this.tabField0.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictField0)).EndInit();
            this.tabField1.ResumeLayout(false);
            this.tabField1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictField1)).EndInit();
            this.tabField2.ResumeLayout(false);
            this.tabField2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictField2)).EndInit();
            this.tabField3.ResumeLayout(false);
            this.tabField3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictField3)).EndInit();
            this.tabField4.ResumeLayout(false);
            this.tabField4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictField4)).EndInit();
            this.tabField5.ResumeLayout(false);
            this.tabField5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictField5)).EndInit();
            this.tabField6.ResumeLayout(false);
            this.tabField6.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictField6)).EndInit();
            this.tabField7.ResumeLayout(false);
            this.tabField7.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictField7)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        #region Variables

        // Title.
        private System.Windows.Forms.Label labelTitle;

        // Fields.
        private System.Windows.Forms.FlowLayoutPanel flowPanelField;

        private System.Windows.Forms.TableLayoutPanel tabField0;

        private System.Windows.Forms.TableLayoutPanel tabField1;

        private System.Windows.Forms.TableLayoutPanel tabField2;

        private System.Windows.Forms.TableLayoutPanel tabField3;

        private System.Windows.Forms.TableLayoutPanel tabField4;

        private System.Windows.Forms.TableLayoutPanel tabField5;

        private System.Windows.Forms.TableLayoutPanel tabField6;

        private System.Windows.Forms.TableLayoutPanel tabField7;

        private System.Windows.Forms.PictureBox pictField0;

        private System.Windows.Forms.Label labelField0;

        private System.Windows.Forms.PictureBox pictField1;

        private System.Windows.Forms.Label labelField1;

        private System.Windows.Forms.PictureBox pictField2;

        private System.Windows.Forms.Label labelField2;

        private System.Windows.Forms.PictureBox pictField3;

        private System.Windows.Forms.Label labelField3;

        private System.Windows.Forms.PictureBox pictField4;

        private System.Windows.Forms.Label labelField4;

        private System.Windows.Forms.PictureBox pictField5;

        private System.Windows.Forms.Label labelField5;

        private System.Windows.Forms.PictureBox pictField6;

        private System.Windows.Forms.Label labelField6;

        private System.Windows.Forms.PictureBox pictField7;

        private System.Windows.Forms.Label labelField7;

        #endregion Variables
    }
}
