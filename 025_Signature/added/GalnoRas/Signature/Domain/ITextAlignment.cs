namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// Alignment of the text inside a signature.
    /// </summary>
    public interface ITextAlignment
    {
        TextHorizontalAlignment TextHorizontalAlignment { get; }
        TextVerticalAlignment TextVerticalAlignment { get; }
    }
}
