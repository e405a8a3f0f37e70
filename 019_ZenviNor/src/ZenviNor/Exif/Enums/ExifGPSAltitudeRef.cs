/*
 * Byte-backed altitude reference, where AboveSeaLevel is 0 and BelowSeaLevel 1.
 */
namespace ZenviNor.Exif.Enums
{
    public enum ExifGPSAltitudeRef : byte
    {
        AboveSeaLevel,
        BelowSeaLevel
    }
}
