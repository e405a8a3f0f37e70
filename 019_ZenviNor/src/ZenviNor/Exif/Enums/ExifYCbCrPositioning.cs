/*
 * Chroma positioning codes starting at 1, so Centered is 1 and CoSited 2.
 */
namespace ZenviNor.Exif.Enums
{
    public enum ExifYCbCrPositioning
    {
        Centered = 1,
        CoSited
    }
}
