namespace SelneNo.FileFormats.Tiff.Enums
{
    /// <summary>
    /// Bit order within a TIFF byte, as the TIFF format numbers it.
    /// </summary>
    public enum TiffFillOrders
    {
        Msb2Lsb = 1,
        Lsb2Msb = 2
    }
}
