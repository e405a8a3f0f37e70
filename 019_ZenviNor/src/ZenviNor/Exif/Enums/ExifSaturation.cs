/*
 * Saturation settings numbered from zero: Normal 0, Low 1, High 2.
 */
namespace ZenviNor.Exif.Enums
{
    public enum ExifSaturation
    {
        Normal,

        Low,

        High
    }
}
