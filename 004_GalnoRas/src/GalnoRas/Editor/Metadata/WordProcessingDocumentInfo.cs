using ZenbeMex;
using GalnoRas.Editor.Formats;
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using GalnoRas.Editor.HtmlCss.Resources.Images.Vector;

namespace GalnoRas.Editor.Metadata
{
    /// <summary>
    /// Information about WordProcessing document: file format, pages number, file size, encrypted, etc.
    /// </summary>   
    [ComVisible(false)]
    public struct WordProcessingDocumentInfo : IDocumentInfo, IEquatable<WordProcessingDocumentInfo>
    {
        /// <summary>
        /// Built only by internal code. The document is kept for GeneratePreview and is left out of
        /// Equals, so only format, encryption, page count and size decide equality.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
        private readonly WordProcessingFormats format;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
        private readonly int pageCount;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
        private readonly long size;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
        private readonly bool isEncrypted;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
        private readonly Document document;

        /// <summary>
        /// A default instance of this struct has zero pages and a null document, because a struct's
        /// parameterless initialisation never runs this constructor.
        /// </summary>
        internal WordProcessingDocumentInfo(WordProcessingFormats format,
            int pageCount,
            long size,
            bool isEncrypted, 
            Document document)
        {
            this.format = format;
            this.pageCount = pageCount;
            this.size = size;
            this.isEncrypted = isEncrypted;
            this.document = document;
        }

        /// <summary>
        /// Gets document's format.
        /// </summary>
        public WordProcessingFormats Format => this.format;
        /// <summary>
        /// The explicit interface member returns the same value as the typed Format property.
        /// </summary>
        Formats.Abstraction.DocumentFormatBase IDocumentInfo.Format => this.Format;

        /// <summary>
        /// Gets number of pages in a document.
        /// </summary>
        public int PageCount => this.pageCount;
        
        /// <summary>
        /// Gets size of a document in bytes.
        /// </summary>
        public long Size => this.size;

        /// <summary>
        /// Is document encrypted and requires password to open or not.
        /// </summary>
        public bool IsEncrypted => this.isEncrypted;

        /// <summary>
        /// Generates preview image of a page with given index (zero-based).
        /// </summary>
        /// <param name="pageIndex">Index of a page to generate a preview for, must be 0-based.</param>
        /// <returns>Object of <see cref="SvgImage"/> type, that represents SVG code and could be used to generate PNG, JPG or TIFF preview images.</returns>
        public SvgImage GeneratePreview(int pageIndex) 
        {
            // The range checks compare against pageCount as captured at construction, not against
            // the live document.
            if (pageIndex < 0)
                throw new ArgumentOutOfRangeException(nameof(pageIndex), pageIndex, "Page index is 0-based and thus cannot be lesser then 0");
            if (pageIndex >= this.pageCount)
                throw new ArgumentOutOfRangeException(nameof(pageIndex), pageIndex, $"Page index cannot exceed the number of pages in this WordProcessing document ({this.pageCount})");

            // The page is rendered from the document held since construction.
            return PageSvgRenderer.RenderPageToSvg(this.document, pageIndex);
        }

        /// <inheritdoc />
        public bool Equals(WordProcessingDocumentInfo other) =>
            this.format == other.format && this.isEncrypted == other.isEncrypted && 
            this.pageCount == other.pageCount && this.size == other.size;
    }
}
