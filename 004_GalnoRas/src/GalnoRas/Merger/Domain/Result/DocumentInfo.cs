using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using IO = System.IO;

namespace GalnoRas.Merger.Domain.Result
{
    /// <summary>
    /// Document info.
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class DocumentInfo : IDocumentInfo, ISerializable
    {
        private readonly int documentIdValue;
        private readonly IO::Stream streamValue;
        private readonly string guidValue;
        private FileType typeValue;
        private IPageInfo[] pagesValue;
        private long sizeValue;

        /// <summary>
        /// Only the type is validated and stored here. Pages and size keep their defaults.
        /// </summary>
        internal DocumentInfo(int documentId, IO::Stream stream, FileType type, string guid)
        {
            InitFileType(type);
            this.documentIdValue = documentId;
            this.streamValue = stream;
            this.guidValue = guid;
        }

        /// <summary>
        /// The chained constructor runs first, so type and pages are checked and pages are linked
        /// before the id, stream and guid are stored.
        /// </summary>
        internal DocumentInfo(int documentId, IO::Stream stream, FileType type, string guid, IPageInfo[] pages, long size)
            :this(type, pages, size)
        {
            this.documentIdValue = documentId;
            this.streamValue = stream;
            this.guidValue = guid;
        }

        /// <summary>
        /// Initializes new instance of the <see cref="DocumentInfo"/> class.
        /// </summary>
        /// <param name="fileType">The file type.</param>
        /// <param name="pages">The pages.</param>
        /// <param name="size">The size.</param>
        public DocumentInfo(FileType fileType, IPageInfo[] pages, long size)
        {
            Initialize(fileType, pages, size);            
        }

        #region GetObjectData

        /// <summary>
        /// Initializes instance of the <see cref="DocumentInfo"/> class.
        /// </summary>
        /// <param name="info">The serialized data</param>
        /// <param name="context">The context information about the source or destination.</param>
        protected DocumentInfo(SerializationInfo info, StreamingContext context)
        {
            // These keys must match the names written in GetObjectData.
            var type = (FileType)info.GetValue("Type", typeof(FileType));
            var pages = (IPageInfo[])info.GetValue("Pages", typeof(IPageInfo[]));
            var size = (long)info.GetValue("Size", typeof(long));
            
            // Goes through Initialize so that deserialized data gets the same null checks and each
            // page points back at this instance again.
            Initialize(type, pages, size);            
        }

        #endregion

        #region Properties

        internal int GetId()
        {
            return this.documentIdValue;
        }

        internal IO::Stream GetContent()
        {
            return this.streamValue;
        }

        /// <summary>
        /// Returns the guid given at construction.
        /// </summary>
        internal string GetSourcePath()
        {
            return this.guidValue;
        }

        /// <summary>
        /// Gets file type.
        /// </summary>
        public FileType Type
        {
            get
            {
                return this.typeValue;
            }
        }

        /// <summary>
        /// Gets pages.
        /// </summary>
        public IPageInfo[] Pages
        {
            get
            {
                return this.pagesValue;
            }
        }

        /// <summary>
        /// Gets pages count.
        /// </summary>
        public int PageCount
        {
            // Equals the length of the array passed in at construction.
            get { return Pages.Length; }
        }

        /// <summary>
        /// Gets size.
        /// </summary>
        public long Size
        {
            get
            {
                return this.sizeValue;
            }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override String ToString()
        {
            // For example, a type printing as "PDF" with three pages gives "PDF with 3 page(s)".
            return string.Format("{0} with {1} page(s)", Type, PageCount);
        }

        #endregion

        #region ISerializable Methods

        /// <summary>
        /// Populates a <see cref="SerializationInfo"/> with the data needed to serialize the target object.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo"/> to populate with data.</param>
        /// <param name="context">The destination for this serialization.</param>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Only type, pages and size are written. The id, stream and guid are not written, so a
            // deserialized instance has their defaults.
            info.AddValue("Type", Type);
            info.AddValue("Pages", Pages);
            info.AddValue("Size", Size);
        }

        #endregion

        #region Init

        private void InitType(FileType fileType)
        {
            this.typeValue = fileType;
        }

        private void InitPages(IPageInfo[] pages)
        {
            this.pagesValue = pages;
        }

        private void InitSize(long size)
        {
            this.sizeValue = size;
        }

        private void Initialize(FileType fileType, IPageInfo[] pages, long size)
        {
            // The type is checked first, so a null type throws before anything about pages is
            // stored.
            InitFileType(fileType);
            if (pages == null)
            {
                throw new ArgumentNullException("pages");
            }

            // The caller's array is kept as given, so later changes to it show through Pages.
            InitPages(pages);
            InitSize(size);
            // Each page is reparented to this document. A page already held by another
            // DocumentInfo now points here instead. A null element makes this loop throw
            // NullReferenceException.
            foreach (var page in Pages)
            {
                page.Document = this;
            }
        }

        private void InitFileType(FileType fileType)
        {
            if (fileType == null)
            {
                throw new ArgumentNullException("fileType");
            }
            InitType(fileType);
        }

        #endregion
    }
}
