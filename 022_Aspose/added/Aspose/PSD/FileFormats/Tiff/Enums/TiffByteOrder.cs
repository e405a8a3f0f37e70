namespace Aspose.PSD.FileFormats.Tiff.Enums
{
    /// <summary>
    /// The byte order of a TIFF file, as its first two bytes give it.
    /// </summary>
    public enum TiffByteOrder
    {
        BigEndian = 0x4D4D,
        LittleEndian = 0x4949
    }
}
