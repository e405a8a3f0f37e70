using System;
using System.IO;
using GalnoRas.Parser.Legacy.Preview;

namespace GalnoRas.Parser.Legacy.Preview
{
    /// <summary>
    /// Preview handler
    /// </summary>
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public abstract class PreviewHandler : IDisposable
    {
        private readonly Stream stream;
        private readonly bool disposeStream;

        /// <summary>
        /// Null until Pages is first read, then cached, so ExtractPreviewPages runs at most once
        /// per non-null result.
        /// </summary>
        private PreviewPage[] pages;

        /// <summary>
        /// Gets the unit of measurement for the provided dimensions.
        /// </summary>
        [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
        public abstract PreviewUnitOfMeasurement UnitOfMeasurement { get; }

        /// <summary>
        /// Invoked when need to extract preview pages.
        /// </summary>
        protected abstract PreviewPage[] ExtractPreviewPages();

        /// <summary>
        /// Invoked when requested preview images.
        /// </summary>
        protected abstract PreviewImageData[] CreatePreviews(int pageIndex, int resolution);

        internal PreviewHandler(Stream stream, bool disposeStream)
        {
            this.stream = stream;
            this.disposeStream = disposeStream;
        }

        /// <summary>
        /// Gets the container of the previews.
        /// </summary>
        public PreviewPage[] Pages
        {
            get
            {
                if (pages == null)
                {
                    pages = ExtractPreviewPages();
                }

                return pages;
            }
        }

        /// <summary> 
        /// Gets a value indicating whether document preview is supported by this implementation. 
        /// </summary> 
        /// <value>Returns true if document preview is supported; otherwise, false. Default value is true.</value> 
        public virtual bool PreviewSupported
        {
            get { return true; }
        }

        /// <summary>
        /// Creates image preview - images array in the selected size.
        /// </summary>
        /// <param name="pageIndex">Index of the generating page.</param>
        public PreviewImageData[] GetPageImage(int pageIndex)
        {
            // Uses a default resolution of 96 dots per inch.
            return GetPageImage(pageIndex, 96);
        }

        /// <summary>
        /// Creates image preview - images array in the selected size with the selected resolution.
        /// </summary>
        /// <param name="pageIndex">Index of generating page.</param>
        /// <param name="resolution">Resolution to export as image in dots per inch.</param>
        public PreviewImageData[] GetPageImage(int pageIndex, int resolution)
        {
            // Zero is allowed; it is passed on to CreatePreviews unchanged.
            if (resolution < 0)
                throw new ArgumentOutOfRangeException("resolution", "Page resolution must be greater than or equal to zero.");

            // Reading Pages here may trigger page extraction. The empty check comes first so that
            // an empty document reports a clear error instead of the range 0 to -1.
            if (Pages.Length == 0)
                throw new InvalidOperationException("Document doesn't contain any pages.");
            // The valid range is zero-based. For example, 3 pages allow an index from 0 to 2.
            if (pageIndex < 0 || pageIndex >= Pages.Length)
                throw new ArgumentOutOfRangeException("pageIndex", string.Format("Page index must be in the range of {0} to {1}.", 0, Pages.Length - 1));

            return CreatePreviews(pageIndex, resolution);
        }

        /// <summary>
        /// Releases the resources used by the preview handler.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the resources used by the preview handler.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // The stream is closed only when this handler owns it, which is when the factory
            // opened it from a file path.
            if (disposing && disposeStream && stream != null)
            {
                stream.Dispose();
            }
        }
    }
}
