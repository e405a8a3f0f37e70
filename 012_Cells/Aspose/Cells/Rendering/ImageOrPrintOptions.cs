namespace Aspose.Cells.Rendering
{
    using System;
    using System.Drawing.Imaging;
    using Aspose.Cells.Drawing;

    /// <summary>
    /// How SheetRender lays a sheet out and writes its pages as images.
    /// </summary>
    public class ImageOrPrintOptions
    {
        public ImageOrPrintOptions()
        {
            this.ImageType = ImageType.Png;
            this.Quality = 100;
        }

        public ImageType ImageType { get; set; }

        /// <summary>
        /// The image format as System.Drawing names it (PNG or JPEG).
        /// </summary>
        public ImageFormat ImageFormat
        {
            get { return this.ImageType == ImageType.Jpeg ? ImageFormat.Jpeg : ImageFormat.Png; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("value");
                if (value.Guid == ImageFormat.Jpeg.Guid)
                    this.ImageType = ImageType.Jpeg;
                else if (value.Guid == ImageFormat.Png.Guid)
                    this.ImageType = ImageType.Png;
                else
                    throw new NotSupportedException("Sheets are rendered as PNG or JPEG, not " + value + ".");
            }
        }

        /// <summary>
        /// The whole sheet on one page, as large as its content.
        /// </summary>
        public bool OnePagePerSheet { get; set; }

        /// <summary>
        /// All columns on the width of one page; the rows go on over as many pages as they need.
        /// </summary>
        public bool AllColumnsInOnePagePerSheet { get; set; }

        /// <summary>
        /// Kept for the caller: printed gridlines are drawn as LibreOffice draws them.
        /// </summary>
        public GridlineType GridlineType { get; set; }

        /// <summary>
        /// Kept for the caller: a font the workbook names and the system lacks is replaced as LibreOffice replaces it.
        /// </summary>
        public bool CheckWorkbookDefaultFont { get; set; }

        /// <summary>
        /// With false, a sheet with nothing to print has no pages.
        /// </summary>
        public bool OutputBlankPageWhenNothingToPrint { get; set; }

        /// <summary>
        /// A transparent instead of a white background (PNG only).
        /// </summary>
        public bool Transparent { get; set; }

        /// <summary>
        /// IgnoreBlank leaves empty pages out, as LibreOffice's layout does.
        /// </summary>
        public PrintingPageType PrintingPage { get; set; }

        /// <summary>
        /// JPEG quality, 0 to 100.
        /// </summary>
        public int Quality { get; set; }
    }
}
