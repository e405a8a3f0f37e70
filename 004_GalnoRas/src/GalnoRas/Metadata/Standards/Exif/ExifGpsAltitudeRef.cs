/*
 * Int GPS altitude reference where the default 0 means above sea level.
 */
namespace GalnoRas.Metadata.Standards.Exif
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public enum ExifGpsAltitudeRef
    {
        AboveSeaLevel = 0,
        BelowSeaLevel = 1
    }
}
