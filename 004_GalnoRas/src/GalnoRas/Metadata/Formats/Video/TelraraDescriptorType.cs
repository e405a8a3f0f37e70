/*
 * Ushort descriptor value kinds numbered implicitly, from Unicode at 0 to Guid at 6.
 */
namespace GalnoRas.Metadata.Formats.Video
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public enum TelraraDescriptorType : ushort
    {
        Unicode = 0,
        ByteArray,
        Bool,
        DWord,
        QWord,
        Word,
        Guid
    }
}
