namespace GalnoRas.Parser.Options
{
    /// <summary>
    /// Formatted text mode.
    /// </summary>
    public enum FormattedTextMode
    {
        /// <summary>
        /// HTML.
        /// </summary>
        Html = 0,

        /// <summary>
        /// Markdown.
        /// </summary>
        Markdown = 1,

        /// <summary>
        /// Plain text.
        /// </summary>
        PlainText = 2
    }
}
