namespace GalnoRas.Metadata.Standards.Exif
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Values start at 1, so default(ExifOrientation) is 0 and matches no member. In members 1 to 4
    /// rows stay horizontal. Members 5 to 8 swap rows and columns, so displayed width and height
    /// trade places.
    /// </summary>
    [ComVisible(false)]
    public enum ExifOrientation
    {
        /// <summary>
        /// The 0th row is at the visual top of the image, and the 0th column is the visual left-hand side.
        /// </summary>
        TopLeft = 1,

        /// <summary>
        /// The 0th row is at the visual top of the image, and the 0th column is the visual right-hand side.
        /// </summary>
        TopRight = 2,

        /// <summary>
        /// The 0th row is at the visual bottom of the image, and the 0th column is the visual right-hand side.
        /// </summary>
        BottomRight = 3,

        /// <summary>
        /// The 0th row is at the visual bottom of the image, and the 0th column is the visual left-hand side.
        /// </summary>
        BottomLeft = 4,

        /// <summary>
        /// The 0th row is the visual left-hand side of the image, and the 0th column is the visual top.
        /// </summary>
        LeftTop = 5,

        /// <summary>
        /// The 0th row is the visual right-hand side of the image, and the 0th column is the visual top.
        /// </summary>
        RightTop = 6,

        /// <summary>
        /// The 0th row is the visual right-hand side of the image, and the 0th column is the visual bottom.
        /// </summary>
        RightBottom = 7,

        /// <summary>
        /// The 0th row is the visual left-hand side of the image, and the 0th column is the visual bottom.
        /// </summary>
        LeftBottom = 8
    }
}
