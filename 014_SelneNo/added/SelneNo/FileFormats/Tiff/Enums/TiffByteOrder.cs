namespace SelneNo.FileFormats.Tiff.Enums
{
    /// <summary>
    /// The byte order mark a TIFF file starts with: "II" little endian, "MM" big endian.
    /// </summary>
    public enum TiffByteOrder : ushort
    {
        LittleEndian = 0x4949,
        BigEndian = 0x4D4D
    }
}
