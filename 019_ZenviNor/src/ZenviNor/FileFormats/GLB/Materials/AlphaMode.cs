/*
 * Material alpha modes; a distinct type from GLB.AlphaMode, so the two need a cast between them.
 */
namespace ZenviNor.FileFormats.GLB.Materials
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum AlphaMode
    {
        OPAQUE = 0,
        MASK = 1,
        BLEND = 2
    }
}
