using System.Runtime.InteropServices;
using GalnoRas.Metadata.Standards.Xmp;

namespace GalnoRas.Metadata.Standards.Xmp.Schemes
{
    /// <summary>
    /// The color mode for XMP chemes on PSD files.
    /// </summary>
    [ComVisible(false)]
    public enum XmpPhotoshopColorMode
    {
        /// <summary>
        /// Bitmap colors.
        /// </summary>
        Bitmap,

        /// <summary>
        /// GrayScale colors.
        /// </summary>
        GrayScale,

        /// <summary>
        /// Indexed color scheme.
        /// </summary>
        IndexedColor,

        /// <summary>
        /// RGB color scheme.
        /// </summary>
        Rgb,

        /// <summary>
        /// CMYK color scheme.
        /// </summary>
        Cmyk,

        /// <summary>
        /// MultiChannel color scheme.
        /// </summary>
        MultiChannel = 7,

        /// <summary>
        /// Duotone color scheme.
        /// </summary>
        Duotone,

        /// <summary>
        /// Lab colors.
        /// </summary>
        LabColor
    }
}
