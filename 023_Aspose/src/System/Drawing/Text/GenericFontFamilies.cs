namespace System.Drawing.Text
{
    /// <summary>Specifies a generic font family.</summary>
    public enum GenericFontFamilies
    {
        /// <summary>
        /// Values must stay in this order because callers may cast integers to them.
        /// </summary>
        Serif = 0,

        SansSerif = 1,

        Monospace = 2
    }
}
