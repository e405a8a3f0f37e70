namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// Horizontal alignment of text inside a signature.
    /// </summary>
    public enum TextHorizontalAlignment
    {
        Default,
        Left,
        Center,
        Right
    }
}
