using System.Runtime.InteropServices;

namespace GalnoRas.Parser.Options
{
    /// <summary>
    /// The formatted text mode.
    /// </summary>
    [ComVisible(false)]
    public enum FormattedTextMode
    {
        /// <summary>
        /// The HTML mode.
        /// </summary>
        Html = 0,

        /// <summary>
        /// The Markdown mode.
        /// </summary>
        Markdown = 1,

        /// <summary>
        /// The plain text mode.
        /// </summary>
        PlainText = 2,
    }
}
