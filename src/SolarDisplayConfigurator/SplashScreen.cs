using System;
using System.Drawing;
using System.Windows.Forms;

namespace SolarDisplayConfigurator
{
    /// <summary>
    /// The start screen shown while the wizard pages are built. SplashShowed is raised once the
    /// screen is up, SplashClosed once it is gone.
    /// </summary>
    internal static class SplashScreen
    {
        private static Form _splash;

        public static event EventHandler SplashShowed;

        public static event EventHandler SplashClosed;

        public static void ShowSplash()
        {
            if (_splash != null)
                return;

            _splash = new Form
            {
                FormBorderStyle = FormBorderStyle.None,
                StartPosition = FormStartPosition.CenterScreen,
                ShowInTaskbar = false,
                BackColor = Color.White,
                ClientSize = new Size(360, 120)
            };
            Label label = new Label
            {
                Dock = DockStyle.Fill,
                TextAlign = ContentAlignment.MiddleCenter,
                Font = new Font(FontFamily.GenericSansSerif, 14f),
                // Program sets WizardPageBase.Title only after the splash is up.
                Text = "Pelmeto " + Program.RmMessage.GetString("strAppName")
            };
            _splash.Controls.Add(label);
            _splash.Show();
            Application.DoEvents();

            SplashShowed?.Invoke(null, EventArgs.Empty);
        }

        public static void CloseSplash()
        {
            if (_splash == null)
                return;

            _splash.Close();
            _splash.Dispose();
            _splash = null;

            SplashClosed?.Invoke(null, EventArgs.Empty);
        }
    }
}
