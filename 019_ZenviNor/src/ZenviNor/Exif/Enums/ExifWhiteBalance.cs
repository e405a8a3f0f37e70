/*
 * White balance modes where Auto is 0 and Manual is 1.
 */
namespace ZenviNor.Exif.Enums
{
    public enum ExifWhiteBalance
    {
        Auto = 0,

        Manual = 1
    }
}
