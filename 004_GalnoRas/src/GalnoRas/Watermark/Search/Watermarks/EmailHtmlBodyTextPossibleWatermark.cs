using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Search.Watermarks
{
    /// <summary>
    /// Represents a possible watermark which is a text in an Email's body.
    /// </summary>
    [ComVisible(false)]
    public class EmailHtmlBodyTextPossibleWatermark : EmailTextPossibleWatermark
    {
        #region Internal Methods

        /// <summary>
        /// Detach checks and cuts the match against this HTML source, so match offsets count
        /// positions in the markup.
        /// </summary>
        internal override string ReadSourceText()
        {
            return ((Contents.Email.EmailContent)this.Parent).HtmlBody;
        }

        internal override void WriteSourceText(string value)
        {
            ((Contents.Email.EmailContent)this.Parent).HtmlBody = value;
        }

        #endregion
    }
}
