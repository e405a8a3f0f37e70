namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// Alignment and margin of a signature on the page.
    /// </summary>
    public interface IAlignment
    {
        HorizontalAlignment HorizontalAlignment { get; }
        VerticalAlignment VerticalAlignment { get; }
        Padding Margin { get; }
        MeasureType MarginMeasureType { get; }
    }
}
