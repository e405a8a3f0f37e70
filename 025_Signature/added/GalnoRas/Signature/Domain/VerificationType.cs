namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// Kinds of signature verification, run in this order.
    /// </summary>
    public enum VerificationType
    {
        Text,
        Image,
        Digital,
        Barcode,
        QRCode,
        Stamp
    }
}
