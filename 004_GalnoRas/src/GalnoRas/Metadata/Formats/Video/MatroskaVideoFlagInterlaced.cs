/*
 * Byte interlace flag. The default 0 is Undetermined, not Progressive, which is 2.
 */
namespace GalnoRas.Metadata.Formats.Video
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public enum MatroskaVideoFlagInterlaced : byte
    {
        Undetermined = 0,
        Interlaced = 1,
        Progressive = 2
    }
}
