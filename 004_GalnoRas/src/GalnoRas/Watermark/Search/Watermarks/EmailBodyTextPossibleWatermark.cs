using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Search.Watermarks
{
    /// <summary>
    /// Represents a possible watermark which is a text in an Email's body.
    /// </summary>
    [ComVisible(false)]
    public class EmailBodyTextPossibleWatermark : EmailTextPossibleWatermark
    {
        #region Internal Methods

        /// <summary>
        /// The plain-text body is both read and rewritten here, so the check in Detach runs against
        /// the same text it replaces.
        /// </summary>
        internal override string ReadSourceText()
        {
            return ((Contents.Email.EmailContent)this.Parent).Body;
        }

        internal override void WriteSourceText(string value)
        {
            ((Contents.Email.EmailContent)this.Parent).Body = value;
        }

        #endregion
    }
}
