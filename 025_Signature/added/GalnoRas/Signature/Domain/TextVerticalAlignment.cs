namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// Vertical alignment of text inside a signature.
    /// </summary>
    public enum TextVerticalAlignment
    {
        Default,
        Top,
        Center,
        Bottom
    }
}
