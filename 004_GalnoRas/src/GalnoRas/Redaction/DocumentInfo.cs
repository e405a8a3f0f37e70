namespace GalnoRas.Redaction
{
    using System.Collections.Generic;

    /// <summary>
    /// Class DocumentInfo.
    /// Implements the <see cref="GalnoRas.Redaction.IDocumentInfo" />
    /// </summary>
    /// <seealso cref="GalnoRas.Redaction.IDocumentInfo" />
    public class DocumentInfo : IDocumentInfo
    {
        /// <summary>
        /// The _sub document information
        /// </summary>
        private IDocumentInfo _subDocumentInfo;

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentInfo"/> class.
        /// </summary>
        /// <param name="subDocumentInfo">The _sub document information.</param>
        internal DocumentInfo(IDocumentInfo subDocumentInfo)
        {
            // The wrapped info is not checked here; a null value only fails when a property is
            // first read.
            _subDocumentInfo = subDocumentInfo;
        }

        /// <summary>
        /// Gets the type of the file.
        /// </summary>
        /// <value>
        /// The type of the file.
        /// </value>
        public FileType FileType
        {
            // Each getter reads the wrapped object on every call, so values reflect its current
            // state rather than a snapshot.
            get { return _subDocumentInfo.FileType; }
        }

        /// <summary>
        /// Gets the document page count.
        /// </summary>
        /// <value>
        /// The document page count.
        /// </value>
        public int PageCount
        {
            get { return _subDocumentInfo.PageCount; }
        }

        /// <summary>
        /// Gets the size in bytes.
        /// </summary>
        /// <value>
        /// The size in bytes.
        /// </value>
        public long Size
        {
            // Size is in bytes, as reported by the wrapped object.
            get { return _subDocumentInfo.Size; }
        }

        /// <summary>
        /// Gets the document page information list.
        /// </summary>
        /// <value>
        /// The pages.
        /// </value>
        public IList<PageInfo> Pages
        {
            // The list is returned as the wrapped object gives it, without copying.
            get { return _subDocumentInfo.Pages; }
        }
    }
}
