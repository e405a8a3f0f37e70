/*
 * Rendering process flag where NormalProcess is 0 and CustomProcess is 1.
 */
namespace ZenviNor.Exif.Enums
{
    public enum ExifCustomRendered
    {
        NormalProcess,
        CustomProcess
    }
}
