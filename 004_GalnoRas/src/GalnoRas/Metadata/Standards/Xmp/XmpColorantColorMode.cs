using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Standards.Xmp
{
    /// <summary>
    /// Represents color mode of an XMP colorant
    /// </summary>
    [ComVisible(false)]
    public enum XmpColorantColorMode
    {
        /// <summary>
        /// Represents undefined color mode
        /// </summary>
        Undefined = 0,

        /// <summary>
        /// Represents CMYK color mode
        /// </summary>
        Cmyk = 1,

        /// <summary>
        /// Represents RGB color mode
        /// </summary>
        Rgb = 2,

        /// <summary>
        /// Represents Lab color mode
        /// </summary>
        Lab = 3,
    }
}
