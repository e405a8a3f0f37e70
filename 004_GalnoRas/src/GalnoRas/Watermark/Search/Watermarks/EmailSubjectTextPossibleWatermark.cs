using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Search.Watermarks
{
    /// <summary>
    /// Represents a possible watermark which is a text in an Email's subject.
    /// </summary>
    [ComVisible(false)]
    public class EmailSubjectTextPossibleWatermark : EmailTextPossibleWatermark
    {
        #region Internal Methods

        /// <summary>
        /// The subject is the source text. Removing a match rewrites the whole subject with that
        /// span cut out.
        /// </summary>
        internal override string ReadSourceText()
        {
            return ((Contents.Email.EmailContent)this.Parent).Subject;
        }

        internal override void WriteSourceText(string value)
        {
            ((Contents.Email.EmailContent)this.Parent).Subject = value;
        }

        #endregion
    }
}
