/*
 * Image formats with Undefined as the zero default; no member has the value 1.
 */
namespace ZenviNor.FileFormats.Dwf.Whip
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum DwfWhipImageFormat
    {
        Undefined = 0,
        BitonalMapped = 2,
        Group3XMapped = 3,
        Indexed = 4,
        Mapped = 5,
        RGB = 6,
        RGBA = 7,
        JPEG = 8
    }
}
