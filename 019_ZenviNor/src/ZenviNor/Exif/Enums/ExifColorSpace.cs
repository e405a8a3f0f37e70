/*
 * Colour space codes set explicitly; Uncalibrated is 65535, the largest unsigned 16-bit value.
 */
namespace ZenviNor.Exif.Enums
{
    public enum ExifColorSpace
    {
        SRgb = 1,

        AdobeRgb = 2,

        Uncalibrated = 65535
    }
}
