using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Standards.Xmp
{
    /// <summary>
    /// Represents XMP color type
    /// </summary>
    [ComVisible(false)]
    public enum XmpColorType
    {
        /// <summary>
        /// Represents process color
        /// </summary>
        Process = 1,

        /// <summary>
        /// Represents spot color
        /// </summary>
        Spot = 2,
    }
}
