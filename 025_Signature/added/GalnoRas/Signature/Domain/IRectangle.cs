namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// Position and size of a signature on the page.
    /// </summary>
    public interface IRectangle
    {
        int Left { get; }
        int Top { get; }
        int Width { get; }
        int Height { get; }
        MeasureType LocationMeasureType { get; }
        MeasureType SizeMeasureType { get; }
        StretchMode Stretch { get; }
    }
}
