/// <summary>
/// Writes this element as a block through an ImageResourceWriter, then hands the same writer to its
/// inner element. ApplyTo first writes the selection mask text and registers itself as an entry.
/// Between WriteOpen and WriteClose it writes fixed named string values, the integer 132, the
/// bounds given at construction, the index descriptions of the inner element and the canvas
/// renderer, and a Unicode value. It calls Finish before the inner element writes. The
/// IMappingApplier entry point ignores both dictionaries and simply runs ApplyTo.
/// </summary>
internal sealed class ElementRenderer : AdjustmentLayerBase, IMappingApplier
{
    private readonly InnerElement innerElement;
    private readonly CanvasRenderer canvasRenderer;
    /// <summary>
    /// The only constructor replaces this Empty initializer with its bounds argument.
    /// </summary>
    private readonly System.Drawing.RectangleF bounds = System.Drawing.RectangleF.Empty;

    internal ElementRenderer(RenderContext3 context, System.Drawing.RectangleF bounds, CanvasRenderer canvasRenderer) : base(context)
    {
        this.bounds = bounds;
        innerElement = new InnerElement(context);
        this.canvasRenderer = canvasRenderer;
    }

    internal InnerElement GetInnerElement()
    {
        return innerElement;
    }

    void IMappingApplier.ApplyMappings(ImageResourceWriter writer, System.Collections.IDictionary first, System.Collections.IDictionary second)
    {
        ApplyTo(writer);
    }

    public override void ApplyTo(ImageResourceWriter writer)
    {
        writer.WriteText(GetSelectionMask());
        writer.AddEntry(this);
        writer.WriteOpen();
        writer.WriteNamedValue(StringTable.DecodeString(2109726219), StringTable.DecodeString(2109725977));
        writer.WriteNamedValue(StringTable.DecodeString(2109725962), StringTable.DecodeString(2109726005));
        writer.WriteNamedValue(StringTable.DecodeString(2109725996), StringTable.DecodeString(2109724206));
        writer.WriteNamedValue(StringTable.DecodeString(2109726167), StringTable.DecodeString(2109710751));
        writer.WriteNamedInt(StringTable.DecodeString(2109726042), 132);
        writer.WriteNamedRectangle(StringTable.DecodeString(2109726019), bounds);
        writer.WriteNamedValue(StringTable.DecodeString(2109723523), innerElement.DescribeIndex());
        writer.WriteNamedValue(StringTable.DecodeString(2109725991), canvasRenderer.DescribeIndex());
        writer.WriteNamedUnicode(StringTable.DecodeString(2109726069), StringTable.DecodeString(2109710730));
        writer.WriteClose();
        writer.Finish();
        innerElement.ApplyTo(writer);
    }
}
