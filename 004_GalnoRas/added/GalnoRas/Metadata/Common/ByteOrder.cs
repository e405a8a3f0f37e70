using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Common
{
    /// <summary>
    /// Defines the byte order of the data in a file.
    /// </summary>
    [ComVisible(false)]
    public enum ByteOrder
    {
        Unknown,

        BigEndian,

        LittleEndian
    }
}
