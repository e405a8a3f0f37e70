using System.Runtime.InteropServices;
using GalnoRas.Conversion.Contracts;

namespace GalnoRas.Conversion.Options.Convert
{
    /// <summary>
    /// Provides options for Image output color mode.
    /// </summary>
    [System.Serializable]
    [ComVisible(false)]
    public partial class JpgColorModes : Enumeration
    {
        /// <summary>
        /// Provides option for YCbCr image output color mode.
        /// </summary>
        public static readonly JpgColorModes YCbCr = new JpgColorModes(nameof(YCbCr).ToLowerInvariant(), nameof(YCbCr));

        /// <summary>
        /// Provides option for Rgb image output color mode.
        /// </summary>
        public static readonly JpgColorModes Rgb = new JpgColorModes(nameof(Rgb).ToLowerInvariant(), "RGB");

        /// <summary>
        /// Provides option for Cmyk image output color mode.
        /// </summary>
        public static readonly JpgColorModes Cmyk = new JpgColorModes(nameof(Cmyk).ToLowerInvariant(), "CMYK");

        /// <summary>
        /// Provides option for Ycck image output color mode.
        /// </summary>
        public static readonly JpgColorModes Ycck = new JpgColorModes(nameof(Ycck).ToLowerInvariant(), nameof(Ycck));

        /// <summary>
        /// Provides option for Grayscale image output color mode.
        /// </summary>
        public static readonly JpgColorModes Grayscale = new JpgColorModes(nameof(Grayscale).ToLowerInvariant(), nameof(Grayscale));
    }
}
