using System.Runtime.InteropServices;
using GalnoRas.Metadata.Standards.Xmp;
using GalnoRas.Metadata.Standards.Xmp.Schemes;

namespace GalnoRas.Metadata.Standards.Xmp
{
    /// <summary>
    /// Represents XMP array type
    /// </summary>
    [ComVisible(false)]
    public enum XmpArrayType
    {
        /// <summary>
        /// Represents unordered array
        /// </summary>
        Unordered = 0,

        /// <summary>
        /// Represents ordered array
        /// </summary>
        Ordered,

        /// <summary>
        /// Represents alternative array
        /// </summary>
        Alternative,
    }
}
