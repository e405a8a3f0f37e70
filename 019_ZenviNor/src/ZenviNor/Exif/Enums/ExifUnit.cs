/*
 * Units start at 1, so None is 1, Inch 2 and Cm 3.
 */
namespace ZenviNor.Exif.Enums
{
    public enum ExifUnit
    {
        None = 1,

        Inch,

        Cm
    }
}
