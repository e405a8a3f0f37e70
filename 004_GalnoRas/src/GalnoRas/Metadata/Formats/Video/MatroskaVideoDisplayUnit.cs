/*
 * Byte display units numbered implicitly from 0 to 4, with Unknown last at 4.
 */
namespace GalnoRas.Metadata.Formats.Video
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public enum MatroskaVideoDisplayUnit : byte
    {
        Pixels = 0,
        Centimeters,
        Inches,
        AspectRatio,
        Unknown
    }
}
