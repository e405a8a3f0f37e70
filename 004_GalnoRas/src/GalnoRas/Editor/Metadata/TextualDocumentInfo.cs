using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;
using GalnoRas.Editor.Formats;

namespace GalnoRas.Editor.Metadata
{
    /// <summary>
    /// Information about Textual document (e.g. TXT, RTF, etc.): file format, pages number, file size, encrypted, etc.
    /// </summary>   
    [ComVisible(false)]
    public struct TextualDocumentInfo : IDocumentInfo
    {
        /// <summary>
        /// Unlike the other info types, this one holds no loaded document and offers no preview.
        /// PageCount is fixed at 1 and IsEncrypted at false, whatever the input.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
        private readonly TextualFormats format;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
        private readonly long size;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
        private readonly Encoding encoding;

        internal TextualDocumentInfo(TextualFormats format, long size, Encoding encoding)
        {
            this.format = format;
            this.size = size;
            // The encoding is stored as given without checks. A default instance of the struct
            // returns null here.
            this.encoding = encoding;
        }

        /// <summary>
        /// Gets document's format.
        /// </summary>
        public TextualFormats Format => this.format;
        /// <summary>
        /// The explicit interface member returns the same value as the typed Format property.
        /// </summary>
        Formats.Abstraction.DocumentFormatBase IDocumentInfo.Format => this.Format;

        /// <summary>
        /// Gets number of pages in a document.
        /// </summary>
        public int PageCount => 1;

        /// <summary>
        /// Gets size of a document in bytes.
        /// </summary>
        public long Size => size;

        /// <summary>
        /// Is document encrypted and requires password to open or not.
        /// </summary>
        /// <remarks>Textual format never supports encryption, so this always returns <c>false</c></remarks>
        public bool IsEncrypted => false;

        /// <summary>
        /// Detected encoding of a textual document.
        /// </summary>
        public Encoding Encoding => this.encoding;
    }
}
