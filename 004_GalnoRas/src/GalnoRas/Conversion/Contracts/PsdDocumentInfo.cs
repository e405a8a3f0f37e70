using DOC = Aspose.PSD.Image;

using System.Runtime.InteropServices;
using GalnoRas.Conversion.FileTypes;

namespace GalnoRas.Conversion.Contracts
{
    /// <summary>
    /// Contains information about a PSD document.
    /// </summary>
    [ComVisible(false)]
    public class PsdDocumentInfo : DocumentInfo
    {
        internal PsdDocumentInfo(DOC document, FileType ft, long size)
            : base(ft, size)
        {
            // Size and bit depth are read straight from the loaded image. No page count is set for
            // this type.
            Width = document.Width;
            Height = document.Height;
            BitsPerPixel = document.BitsPerPixel;
        }

        /// <summary>
        /// Gets the number of bits per pixel.
        /// </summary>
        public int BitsPerPixel { get; private set; }


        /// <summary>
        /// Gets the document height, in pixels.
        /// </summary>
        public int Height { get; private set; }

        /// <summary>
        /// Gets the document width, in pixels.
        /// </summary>
        public int Width { get; private set; }
    }
}
