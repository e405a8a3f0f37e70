using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Formats.Image
{
    /// <summary>
    /// Defines the ids of the Photoshop image resource blocks the library reads.
    /// </summary>
    [ComVisible(false)]
    public enum ImageResourceID
    {
        Iptc = 0x0404,

        ExifData1Photoshop7 = 0x0422
    }
}
