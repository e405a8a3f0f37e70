/*
 * Exposure programs numbered implicitly from Notdefined 0 to Landscapemode 8, so reordering
 * members changes every value.
 */
namespace ZenviNor.Exif.Enums
{
    public enum ExifExposureProgram
    {
        Notdefined,

        Manual,

        Auto,

        Aperturepriority,

        Shutterpriority,

        Creativeprogram,

        Actionprogram,

        Portraitmode,

        Landscapemode
    }
}
