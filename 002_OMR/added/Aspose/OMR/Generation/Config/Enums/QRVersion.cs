namespace Aspose.OMR.Generation.Config.Enums
{
    /// <summary>
    /// QR code version; Auto lets the encoder choose.
    /// </summary>
    public enum QRVersion
    {
        Auto
    }
}
