namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// Shape that holds a text signature on a slide.
    /// </summary>
    public enum SlidesTextShapeType
    {
        Rectangle
    }
}
