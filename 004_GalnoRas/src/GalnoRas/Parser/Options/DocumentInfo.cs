namespace GalnoRas.Parser.Options
{
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Provides information about a document.
    /// </summary>
    [ComVisibleAttribute(false)]
    public class DocumentInfo : IDocumentInfo
    {
        #region Fields

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly GalnoRas.Parser.DocumentHandle Handle;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IList<PageInfo> pages;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? rawPageCount;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? pageCount;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Nothing is computed here. Each count and the page list are fetched from the handle on
        /// first read.
        /// </summary>
        internal DocumentInfo(GalnoRas.Parser.DocumentHandle info)
        {
            this.Handle = info;
            this.pageCount = null;
            this.rawPageCount = null;
            this.pages = null;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets file type.
        /// </summary>
        public FileType FileType
        {
            get
            {
                // File type is not cached. Every read goes through the handle to the document
                // again.
                return this.Handle.GetDocument().GetFileType();
            }
        }

        /// <summary>
        /// Gets a document page count.
        /// </summary>
        public int PageCount
        {
            get
            {
                // The first read asks the handle and caches the result. Later reads return the
                // cached count, even if the document changes.
                if (!this.pageCount.HasValue)
                {
                    this.pageCount = this.Handle.GetPageCount();
                }

                return this.pageCount.Value;
            }
        }

        /// <summary>
        /// Gets a raw document page count. Raw page count includes both pages that contain text and pages that contain images without text.
        /// </summary>
        public int RawPageCount
        {
            get
            {
                if (!this.rawPageCount.HasValue)
                {
                    // Raw page count comes from a different handle call than PageCount and is
                    // cached separately, so the two values can differ.
                    this.rawPageCount = this.Handle.CountPages();
                }

                return this.rawPageCount.Value;
            }
        }

        /// <summary>
        /// Gets a document size in bytes.
        /// </summary>
        public long Size
        {
            get
            {
                // Size is not cached and is read from the document on every access.
                return this.Handle.GetDocument().GetSize();
            }
        }

        /// <summary>
        /// Gets pages information.
        /// </summary>
        public IList<PageInfo> Pages
        {
            get
            {
                // If the handle returns null, nothing is cached and the next read asks the handle
                // again. A non-null list is shared by every caller.
                if (this.pages == null)
                {
                    this.pages = this.Handle.GetPages();
                }

                return this.pages;
            }
        }

        #endregion
    }
}
