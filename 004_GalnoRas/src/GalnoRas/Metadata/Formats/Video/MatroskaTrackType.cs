/*
 * Byte track types: 0x01–0x03, then 0x10–0x12, then 0x20. Values such as 0x04–0x0F have no member.
 */
namespace GalnoRas.Metadata.Formats.Video
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public enum MatroskaTrackType : byte
    {
        Undefined = 0x00,

        Video = 0x01,

        Audio = 0x02,

        Complex = 0x03,

        Logo = 0x10,

        Subtitle = 0x11,

        Button = 0x12,

        Control = 0x20
    }
}
