namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// Horizontal alignment of a signature on the page.
    /// </summary>
    public enum HorizontalAlignment
    {
        Default,
        Left,
        Center,
        Right
    }
}
