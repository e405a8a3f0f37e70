using System.Runtime.InteropServices;
using GalnoRas.Metadata.Standards.Iptc.XmpExtension;
using GalnoRas.Metadata.Standards.Iptc.XmpExtension.ValueConverters;

namespace GalnoRas.Metadata.Standards.Xmp.Schemes
{
    /// <summary>
    /// Represents corp unit
    /// </summary>
    [ComVisible(false)]
    public enum XmpCropUnit
    {
        /// <summary>
        /// Represents pixels unit
        /// </summary>
        Pixels = 0,

        /// <summary>
        /// Represents Inches unit
        /// </summary>
        Inches,

        /// <summary>
        /// Represents centimeters unit
        /// </summary>
        Cm,
    }
}
