/*
 * Ushort stream kinds numbered implicitly without gaps, from Undefined at 0 to WebStreamFormat at
 * 9.
 */
namespace GalnoRas.Metadata.Formats.Video
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public enum TelraraStreamType : ushort
    {
        Undefined = 0,
        Audio,
        Video,
        Command,
        Jfif,
        DegradableJpeg,
        FileTransfer,
        Binary,
        WebStreamSubtype,
        WebStreamFormat
    }
}
