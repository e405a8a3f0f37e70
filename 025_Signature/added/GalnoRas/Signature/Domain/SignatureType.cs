namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// Kinds of signature; signers run in this order, Digital last.
    /// </summary>
    public enum SignatureType
    {
        Unknown,
        Text,
        Image,
        Digital,
        Barcode,
        QRCode,
        Stamp
    }
}
