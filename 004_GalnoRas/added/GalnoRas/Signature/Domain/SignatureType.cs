namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// Kinds of signature.
    /// </summary>
    public enum SignatureType
    {
        Unknown,
        Text,
        Image,
        Digital,
        Barcode,
        QrCode,
        Stamp,
        Metadata,
        FormField
    }
}
