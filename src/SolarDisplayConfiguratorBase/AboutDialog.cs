/*
 * Builds a small, fixed-size, white dialog that is centred on its owner and shows a logo, a title
 * and a block of version text. The controls are laid out in the constructor. The title, caption
 * and logo are read from WizardPageBase only in OnLoad, while VersionInfo simply passes through to
 * the label's text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SolarDisplayConfiguratorBase
{
    /// <summary>
    /// The Info dialog of every page: logo, title with version, and the option info in
    /// VersionInfo.
    /// </summary>
    public class AboutDialog : Form
    {
        private readonly PictureBox _logo = new PictureBox();
        private readonly Label _title = new Label();
        private readonly Label _versionInfo = new Label();
        private readonly Button _buttonOk = new Button();

        public AboutDialog()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            BackColor = Color.White;
            ClientSize = new Size(360, 200);

            _logo.SetBounds(12, 12, 181, 63);
            _logo.SizeMode = PictureBoxSizeMode.Zoom;
            _title.SetBounds(12, 88, 336, 23);
            _versionInfo.SetBounds(12, 114, 336, 40);
            _buttonOk.SetBounds(273, 165, 75, 23);
            _buttonOk.Text = "OK";
            // When the dialog is shown modally, clicking OK closes it with DialogResult.OK, and
            // AcceptButton makes Enter do the same.
            _buttonOk.DialogResult = DialogResult.OK;
            AcceptButton = _buttonOk;
            Controls.AddRange(new Control[] { _logo, _title, _versionInfo, _buttonOk });
        }

        public string VersionInfo
        {
            get => _versionInfo.Text;
            set => _versionInfo.Text = value;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Read at load rather than in the constructor, so the dialog picks up the
            // WizardPageBase title and logo as they are when it is shown.
            Text = WizardPageBase.Title;
            _title.Text = WizardPageBase.Title;
            _logo.Image = WizardPageBase.Logo;
        }
    }
}
