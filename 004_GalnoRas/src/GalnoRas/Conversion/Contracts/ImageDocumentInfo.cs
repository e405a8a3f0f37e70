using SelneNo;
using GalnoRas.Conversion.FileTypes;

namespace GalnoRas.Conversion.Contracts
{
    /// <summary>
    /// Represents image document info.
    /// </summary>
    public class ImageDocumentInfo : DocumentInfo
    {
        internal ImageDocumentInfo(Image image, FileType fileType, long size) : base(fileType, size)
        {
            // Width and Height are read before the format check, so every format gets them.
            this.Width = image.Width;
            this.Height = image.Height;

            // For these formats BitsPerPixel is never read from the image and stays 0. Callers
            // cannot tell this apart from a real value.
            if (image.FileFormat == FileFormat.Svgz || image.FileFormat == FileFormat.Wmf ||
                image.FileFormat == FileFormat.Eps || image.FileFormat == FileFormat.Tga ||
                image.FileFormat == FileFormat.Emz || image.FileFormat == FileFormat.Otg ||
                image.FileFormat == FileFormat.Odg || image.FileFormat == FileFormat.Wmz)
            {
                return;
            }

            this.BitsPerPixel = image.BitsPerPixel;
        }

        /// <summary>
        /// Gets a value indicating how many bits are required to store color information about one pixel.
        /// </summary>
        /// <value>
        ///   <c>BitsPerPixel</c> containing count of bits which correspond to available colors for one pixel.
        /// </value>
        public int BitsPerPixel { get; private set; }

        /// <summary>
        /// Gets document height.
        /// </summary>
        /// <value>
        /// Document height.
        /// </value>
        public int Height { get; private set; }

        /// <summary>
        /// Gets document width.
        /// </summary>
        /// <value>
        /// Document width.
        /// </value>
        public int Width { get; private set; }
    }
}
