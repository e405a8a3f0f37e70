namespace Aspose.OMR.Generation.Config.Enums
{
    /// <summary>
    /// Symbology of a barcode element.
    /// </summary>
    public enum BarcodeType
    {
        QR,
        Code128
    }
}
