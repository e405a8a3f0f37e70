namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// Vertical alignment of a signature on the page.
    /// </summary>
    public enum VerticalAlignment
    {
        Default,
        Top,
        Center,
        Bottom
    }
}
