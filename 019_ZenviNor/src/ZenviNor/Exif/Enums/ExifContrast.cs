/*
 * Contrast settings numbered implicitly from zero: Normal 0, Low 1, High 2.
 */
namespace ZenviNor.Exif.Enums
{
    public enum ExifContrast
    {
        Normal,

        Low,

        High
    }
}
