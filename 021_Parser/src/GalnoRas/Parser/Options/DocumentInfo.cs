using System.Collections.Generic;

namespace GalnoRas.Parser.Options
{
    /// <summary>
    /// Represents a document info.
    /// </summary>
    public class DocumentInfo : IDocumentInfo
    {
        /// <summary>
        /// Every property reads from this handle, so it must remain usable for as long as this info
        /// object is used.
        /// </summary>
        internal readonly DocumentBase documentHandle;
        private int? pageCount;
        private int? rawPageCount;
        private IList<PageInfo> pages;

        internal DocumentInfo(DocumentBase document)
        {
            this.documentHandle = document;
            // A null count means the value has not been computed yet; the first read of PageCount
            // fills it.
            this.pageCount = null;
        }

        /// <summary>
        /// Gets the type of the document file.
        /// </summary>
        public FileType FileType => this.documentHandle.GetSource().aag();

        /// <summary>
        /// Gets the number of pages.
        /// </summary>
        public int PageCount
        {
            get
            {
                // Computed once and cached; later reads never call the handle again, even if the
                // document changes.
                if (this.pageCount == null)
                    this.pageCount = this.documentHandle.GetId();
                return (int)this.pageCount;
            }
        }

        /// <summary>
        /// Gets the raw number of pages.
        /// </summary>
        public int RawPageCount
        {
            get
            {
                // Cached separately from PageCount because the two counts come from different
                // calls.
                if (this.rawPageCount == null)
                    this.rawPageCount = this.documentHandle.GetEncoding();
                return (int)this.rawPageCount;
            }
        }

        /// <summary>
        /// Gets the document file size, in bytes.
        /// </summary>
        public long Size => this.documentHandle.GetSource().epx();

        /// <summary>
        /// Gets the collection of page information.
        /// </summary>
        public IList<PageInfo> Pages
        {
            get
            {
                // Computed once on first access; every later caller receives the same list
                // instance.
                if (this.pages == null)
                    this.pages = documentHandle.GetEncoding();

                return this.pages;
            }
        }
    }
}
