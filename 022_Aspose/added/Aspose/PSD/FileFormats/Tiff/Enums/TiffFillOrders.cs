namespace Aspose.PSD.FileFormats.Tiff.Enums
{
    /// <summary>
    /// The TIFF bit fill orders (tag 266).
    /// </summary>
    public enum TiffFillOrders
    {
        Msb2Lsb = 1,
        Lsb2Msb = 2
    }
}
