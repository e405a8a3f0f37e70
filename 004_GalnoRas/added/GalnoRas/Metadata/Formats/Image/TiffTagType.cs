using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Formats.Image
{
    /// <summary>
    /// Defines the field types of TIFF tags, numbered as in the TIFF directory entries.
    /// </summary>
    [ComVisible(false)]
    public enum TiffTagType
    {
        Byte = 1,

        Ascii = 2,

        Short = 3,

        Long = 4,

        Rational = 5,

        SByte = 6,

        Undefined = 7,

        SShort = 8,

        SLong = 9,

        SRational = 10,

        Float = 11,

        Double = 12,

        SubIfd = 13
    }
}
