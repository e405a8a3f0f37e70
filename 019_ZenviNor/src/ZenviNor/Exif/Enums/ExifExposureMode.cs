/*
 * Exposure modes numbered from zero, so Auto is 0 and AutoBracket 2.
 */
namespace ZenviNor.Exif.Enums
{
    public enum ExifExposureMode
    {
        Auto,
        Manual,
        AutoBracket
    }
}
