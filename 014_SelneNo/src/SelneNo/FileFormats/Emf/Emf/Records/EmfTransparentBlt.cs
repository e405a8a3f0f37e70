using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Objects;
using SelneNo.FileFormats.Wmf.Objects;

namespace SelneNo.FileFormats.Emf.Emf.Records
{
    /// <summary>
    /// EmfTransparentBlt record type
    /// </summary>
    public sealed class EmfTransparentBlt : EmfBitmapRecordType
    {
        /// <summary>
        /// Gets or sets the image bounds.
        /// </summary>
        /// <value>
        /// The image bounds.
        /// </value>
        public Rectangle Bounds { get; set; }

        /// <summary>
        /// Gets or sets the x dest.
        /// </summary>
        /// <value>
        /// The x dest.
        /// </value>
        public int XDest { get; set; }

        /// <summary>
        /// Gets or sets the y dest.
        /// </summary>
        /// <value>
        /// The y dest.
        /// </value>
        public int YDest { get; set; }

        /// <summary>
        /// Gets or sets the cx dest.
        /// </summary>
        /// <value>
        /// The cx dest.
        /// </value>
        public int CxDest { get; set; }

        /// <summary>
        /// Gets or sets the cy dest.
        /// </summary>
        /// <value>
        /// The cy dest.
        /// </value>
        public int CyDest { get; set; }

        /// <summary>
        /// Gets or sets the transparent ARGB-32 color.
        /// </summary>
        /// <value>
        /// The transparent ARGB-32 color.
        /// </value>
        public int TransparentArgb32Color { get; set; }

        /// <summary>
        /// Gets or sets the x src.
        /// </summary>
        /// <value>
        /// The x src.
        /// </value>
        public int XSrc { get; set; }

        /// <summary>
        /// Gets or sets the y src.
        /// </summary>
        /// <value>
        /// The y src.
        /// </value>
        public int YSrc { get; set; }

        /// <summary>
        /// Gets or sets the xform source.
        /// </summary>
        /// <value>
        /// The xform source.
        /// </value>
        public Matrix XformSrc { get; set; }

        /// <summary>
        /// Gets or sets the source background ARGB-32 color.
        /// </summary>
        /// <value>
        /// The source background ARGB-32 color.
        /// </value>
        public int SrcBkArgb32Color { get; set; }

        /// <summary>
        /// Gets or sets the usage source.
        /// </summary>
        /// <value>
        /// The usage source.
        /// </value>
        public EmfDibColors UsageSrc { get; set; }

        /// <summary>
        /// Gets or sets the cx source.
        /// </summary>
        /// <value>
        /// The cx source.
        /// </value>
        public int CxSrc { get; set; }

        /// <summary>
        /// Gets or sets the cy source.
        /// </summary>
        /// <value>
        /// The cy source.
        /// </value>
        public int CySrc { get; set; }

        /// <summary>
        /// Gets or sets the source bitmap.
        /// </summary>
        /// <value>
        /// The source bitmap.
        /// </value>
        public WmfDeviceIndependentBitmap SourceBitmap { get; set; }
    }
}
