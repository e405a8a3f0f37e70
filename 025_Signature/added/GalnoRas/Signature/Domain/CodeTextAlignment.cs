namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// Where a barcode's text stands beside the code.
    /// </summary>
    public enum CodeTextAlignment
    {
        None,
        Above,
        Below,
        BottomCenter,
        Right
    }
}
