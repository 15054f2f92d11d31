namespace SafetyDisplayConfigurator
{
    /// <summary>
    /// An entry of a define page's source box; its value is the source a display line reads.
    /// </summary>
    internal class XCSelectBoxItem
    {
        public enum value { val = -1, var = 0, userVar = 1, setUserVar = 3 }

        /// <summary>
        /// Text shown in the box (the box's DisplayMember).
        /// </summary>
        public string Text { get; private set; }

        /// <summary>
        /// Source of the display line (XCADispVar.Source).
        /// </summary>
        public int Value { get; private set; }

        public XCSelectBoxItem(string text, int value)
        {
            Text = text;
            Value = value;
        }
    }
}
