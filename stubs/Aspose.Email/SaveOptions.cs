// Stands in for the e-mail library's save options: a message is saved as an HTML page or as MHTML.
namespace Aspose.Email
{
    public class SaveOptions
    {
        private readonly bool mhtml;

        private SaveOptions(bool mhtml)
        {
            this.mhtml = mhtml;
        }

        /// <summary>
        /// One MHTML document: the page and its inline images as parts of a multipart/related message.
        /// </summary>
        public static SaveOptions DefaultMhtml
        {
            get { return new SaveOptions(true); }
        }

        /// <summary>
        /// One HTML page; inline images are embedded as data URIs.
        /// </summary>
        public static SaveOptions DefaultHtml
        {
            get { return new SaveOptions(false); }
        }

        internal bool IsMhtml
        {
            get { return this.mhtml; }
        }
    }
}
