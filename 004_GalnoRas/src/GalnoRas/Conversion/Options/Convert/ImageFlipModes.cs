using System.Runtime.InteropServices;
using GalnoRas.Conversion.Contracts;

namespace GalnoRas.Conversion.Options.Convert
{
    /// <summary>
    /// Provides options for image flip mode.
    /// </summary>
    [System.Serializable]
    [ComVisible(false)]
    public partial class ImageFlipModes : Enumeration
    {
        /// <summary>
        /// Provides option for no flipping.
        /// </summary>
        public static readonly ImageFlipModes None = new ImageFlipModes("none", "No flipping");

        /// <summary>
        /// Provides option for horizontal flip.
        /// </summary>
        public static readonly ImageFlipModes FlipX = new ImageFlipModes("flipX", "Horizontal flip");

        /// <summary>
        /// Provides option for vertical flip.
        /// </summary>
        public static readonly ImageFlipModes FlipY = new ImageFlipModes("flipY", "Vertical flip");

        /// <summary>
        /// Provides option for horizontal and vertical flip.
        /// </summary>
        public static readonly ImageFlipModes FlipXY = new ImageFlipModes("flipXY", "Vertical flip");
    }
}
