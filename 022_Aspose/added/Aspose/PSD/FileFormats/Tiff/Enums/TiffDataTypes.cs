namespace Aspose.PSD.FileFormats.Tiff.Enums
{
    /// <summary>
    /// The TIFF field types.
    /// </summary>
    public enum TiffDataTypes
    {
        Ascii = 2,
        Short = 3,
        Long = 4,
        Rational = 5,
        Sbyte = 6,
        Undefined = 7,
        Sshort = 8,
        Slong = 9,
        Srational = 10,
        Float = 11,
        Double = 12,
        Ifd = 13
    }
}
