namespace System.Drawing.Text
{
    /// <summary>Specifies how to display an ampersand (&amp;) in a string.</summary>
    public enum HotkeyPrefix
    {
        /// <summary>
        /// None is zero so that a default-initialized field means no hotkey handling.
        /// </summary>
        None = 0,

        Show = 1,

        Hide = 2
    }
}
