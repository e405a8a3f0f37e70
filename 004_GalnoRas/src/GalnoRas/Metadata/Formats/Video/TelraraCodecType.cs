/*
 * Ushort codec kinds numbered 0 to 2 implicitly, plus Unknown at 0xFFFF, the ushort maximum.
 */
namespace GalnoRas.Metadata.Formats.Video
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public enum TelraraCodecType : ushort
    {
        Undefined = 0,
        Video,
        Audio,
        Unknown = 0xFFFF
    }
}
