/// <summary>
/// Passes its layout, font writer and handler to LayoutBase3 and adds no behaviour of its own.
/// </summary>
internal sealed class LayoutPart : LayoutBase3
{
    internal LayoutPart(DocumentLayout layout, FontWriter3 fontWriter, KeyedDispatchHandler handler)
        : base(layout, fontWriter, handler)
    {
    }
}
