/*
 * Subject distance ranges numbered from zero, Unknown 0 through DistantView 3.
 */
namespace ZenviNor.Exif.Enums
{
    public enum ExifSubjectDistanceRange
    {
        Unknown,

        Macro,

        CloseView,

        DistantView
    }
}
