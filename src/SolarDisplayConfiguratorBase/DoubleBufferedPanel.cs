namespace SolarDisplayConfiguratorBase
{
    using System.Windows.Forms;

    /// <summary>
    /// Panel that is drawn double-buffered.
    /// </summary>
    public class DoubleBufferedPanel : Panel
    {
        /// <summary>
        /// Initializes a new instance of the DoubleBufferedPanel class.
        /// </summary>
        public DoubleBufferedPanel()
            : base()
        {
            // Drawing goes to an off-screen buffer first, which keeps repeated repaints from
            // flickering.
            DoubleBuffered = true;
        }
    }
}
