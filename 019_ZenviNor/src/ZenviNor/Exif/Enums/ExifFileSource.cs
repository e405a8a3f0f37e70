/*
 * Byte-backed file source codes, from Others 0 to DigitalStillCamera 3.
 */
namespace ZenviNor.Exif.Enums
{
    public enum ExifFileSource : byte
    {
        Others,

        FilmScanner,

        ReflexionPrintScanner,

        DigitalStillCamera
    }
}
