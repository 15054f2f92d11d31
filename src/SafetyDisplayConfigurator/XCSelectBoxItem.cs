namespace SafetyDisplayConfigurator
{
    /// <summary>
    /// An entry of a define page's source box; its value is the source a display line reads.
    /// </summary>
    internal class XCSelectBoxItem
    {
        public enum value { val = -1, var = 0, userVar = 1, setUserVar = 3 }
    }
}
