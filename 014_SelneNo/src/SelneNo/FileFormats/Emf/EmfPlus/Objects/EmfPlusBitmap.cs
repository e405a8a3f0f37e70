using SelneNo.FileFormats.Emf.EmfPlus.Consts;

namespace SelneNo.FileFormats.Emf.EmfPlus.Objects
{
    /// <summary>
    /// EmfPlusBitmap wrapper
    /// </summary>
    public sealed class EmfPlusBitmap : EmfPlusBaseImageData
    {
        /// <summary>
        /// Gets or sets the bitmap data.
        /// </summary>
        /// <value>
        /// The bitmap data.
        /// </value>
        public EmfPlusBaseBitmapData BitmapData { get; set; }

        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        /// <value>
        /// The height.
        /// </value>
        public int Height { get; set; }

        /// <summary>
        /// Gets or sets the pixel format.
        /// </summary>
        /// <value>
        /// The pixel format.
        /// </value>
        public EmfPlusPixelFormat PixelFormat { get; set; }

        /// <summary>
        /// Gets or sets the stride.
        /// </summary>
        /// <value>
        /// The stride.
        /// </value>
        public int Stride { get; set; }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        public EmfPlusBitmapDataType Type { get; set; }

        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        /// <value>
        /// The width.
        /// </value>
        public int Width { get; set; }
    }
}
