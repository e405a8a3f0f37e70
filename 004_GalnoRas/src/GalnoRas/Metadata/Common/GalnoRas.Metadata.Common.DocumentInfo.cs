using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Common
{
    /// <summary>
    /// Represents general information about a document.
    /// </summary>
    [ComVisible(false)]
    public class DocumentInfo : IDocumentInfo
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly RootMetadataPackage _root;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IReadOnlyList<PageInfo> _pages;

        internal DocumentInfo(RootMetadataPackage root)
        {
            this._root = root;
        }

        /// <summary>
        /// Gets information about a file type.
        /// </summary>
        /// <value>Information about a file type.</value>
        public FileTypePackage FileType
        {
            // Not cached; each access queries the root package again, as IsEncrypted does.
            get { return this._root.FileType; }
        }

        /// <summary>
        /// Gets the size of the document, in bytes.
        /// </summary>
        /// <value>The size of the document, in bytes.</value>
        public long Size
        {
            // Reads the content stream's Length on every call. A stream that cannot report its
            // length throws NotSupportedException.
            get { return this._root.GetContentStream().Length; }
        }

        /// <summary>
        /// Gets the number of pages in the document.
        /// </summary>
        /// <value>The number of pages in the document.</value>
        public int PageCount
        {
            get
            {
                this.EnsurePages();
                return this._pages.Count;
            }
        }

        /// <summary>
        /// Gets a read-only collection of information about the pages in the document.
        /// </summary>
        /// <value>A read-only collection of information about the pages in the document.</value>
        public IReadOnlyList<PageInfo> Pages
        {
            get
            {
                this.EnsurePages();
                return this._pages;
            }
        }

        /// <summary>
        /// Gets a value indicating whether a document is encrypted.
        /// </summary>
        /// <value><c>true</c> if the document is encrypted, otherwise <c>false</c>.</value>
        public bool IsEncrypted
        {
            get { return this._root.IsDocumentEncrypted(); }
        }

        /// <summary>
        /// Pages load on the first use of PageCount or Pages and are then reused. A null result
        /// from GetPages is fetched again on the next access.
        /// </summary>
        private void EnsurePages()
        {
            if (this._pages == null)
            {
                this._pages = this._root.GetPages();
            }
        }
    }
}
