/*
 * Exposes a text document's encoding, asking documentHandle for it on the first read of Encoding
 * and caching the result in a field for later reads.
 */
using System.Text;

namespace GalnoRas.Parser.Options
{
    /// <summary>
    /// Provides text document info.
    /// </summary>
    public class TextDocumentInfo : DocumentInfo
    {
        private Encoding encoding;

        internal TextDocumentInfo(DocumentBase documentBase)
            : base(documentBase)
        {
            this.encoding = null;
        }

        /// <summary>
        /// Gets a file encoding.
        /// </summary>
        public Encoding Encoding 
        { 
            get
            {
                // Null marks "not fetched yet", so a null returned by GetEncoding is requested
                // again on every read.
                if (this.encoding == null)
                {
                    this.encoding = this.documentHandle.GetEncoding();
                }
                return this.encoding;
            }
        }
    }
}
