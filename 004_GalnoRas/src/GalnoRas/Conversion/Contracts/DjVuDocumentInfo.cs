using System.Runtime.InteropServices;
using SelneNo.FileFormats.Djvu;
using FileType = GalnoRas.Conversion.FileTypes.FileType;

namespace GalnoRas.Conversion.Contracts
{
    /// <summary>
    /// Represents general information about a Djvu document.
    /// </summary>
    [ComVisible(false)]
    public class DjVuDocumentInfo : ImageDocumentInfo
    {
        #region Internal Constructors

        internal DjVuDocumentInfo(DjvuImage djvuImage, FileType fileType, long fileSize)
            : base(djvuImage, fileType, fileSize)
        {
            // Runs after the ImageDocumentInfo constructor, so this count replaces any value set
            // there. It is the number of DjVu pages.
            PagesCount = djvuImage.Pages.Length;
            // Opacity and both resolutions are copied as SelneNo reports them, with no
            // conversion.
            this.Opacity = djvuImage.ImageOpacity;
            this.HorizontalResolution = djvuImage.HorizontalResolution;
            this.VerticalResolution = djvuImage.VerticalResolution;
        }

        #endregion

        /// <summary>
        /// Gets the 'VerticalResolution' property.
        /// </summary>
        public double VerticalResolution { get; private set; }

        /// <summary>
        /// Gets the 'HorizontalResolution' property.
        /// </summary>
        public double HorizontalResolution { get; private set; }

        /// <summary>
        /// Gets the 'Opacity' property.
        /// </summary>
        public float Opacity { get; private set; }
    }
}
