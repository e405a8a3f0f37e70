namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// Kinds of signature search, run in this order.
    /// </summary>
    public enum SearchType
    {
        Digital,
        Barcode,
        QRCode
    }
}
