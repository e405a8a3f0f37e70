/*
 * Walks a tree of drawing nodes as a visitor and turns each node into EMF records. It uses two
 * writers from a metafile context: one writes plain records, and the other writes object-table
 * records and returns keys that later records refer to. RenderPage must run first to open the page
 * and its record stream and to write a default pen and null brush. FinishPage closes them in
 * reverse order. Nodes with a transform or clip are wrapped in matching push and pop records, and
 * stateDepth keeps each pop paired with its push.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;

internal sealed class EmfRenderer : NodeVisitor
{
    private readonly SizeF pageSize;

    private readonly IMetafileContext context;

    /// <summary>
    /// Nesting depth of pushed states. PushState writes the depth before incrementing it, and
    /// PopState decrements it before writing. So a push at depth 0 writes 0, and its pop also
    /// writes 0.
    /// </summary>
    private int stateDepth;

    public EmfRenderer(Stream stream, SizeF pageSize, float width, float height, IProcessor processor)
    {
        this.pageSize = pageSize;
        context = new IMetafileContext(stream, width, height, processor);
    }

    public void RenderPage()
    {
        // Order matters: Begin opens the page with the page size and context dimensions, and
        // BeginRecords must follow before the header or any record is written.
        context.GetBinaryWriter().Begin(pageSize, context.GetWidth(), context.GetHeight());
        context.GetBinaryWriter().BeginRecords();
        Writer().WriteHeader();
        // Starts every page with a black stroke of width 1 and the null stock brush selected.
        WriteDefaultState();
    }

    private void WriteDefaultState()
    {
        Writer().WriteStrokeWidthRecord(ArgbColor2.Black, 1f);
        Writer().WriteStockObjectSelection(StockObjectKind.NullBrush);
    }

    public void FinishPage()
    {
        // Reverses RenderPage: the footer goes before EndRecords, and End comes last.
        Writer().WriteFooter();
        context.GetBinaryWriter().EndRecords();
        context.GetBinaryWriter().End();
    }

    public void ApplyStyle(StockObject stockObject)
    {
        Writer().WriteSelectStockObject(stockObject);
    }

    public void ApplyFont(TextAlignMode alignMode)
    {
        Writer().WriteTextAlignment(alignMode);
    }

    public void ApplyClip(ArgbColor3 color)
    {
        Writer().WriteObjectRecord(color);
    }

    public void ApplyTranslation(float value)
    {
        // The one value is passed as both arguments, prepended to the current world transform.
        Writer().WriteWorldTransform(value, value, MatrixOrder.Prepend);
    }

    public void Accept(DrawingElement2 element)
    {
        element.Accept(this);
    }

    /// <summary>
    /// Container nodes push on Visit and pop on Leave under the same condition, so the records stay
    /// balanced.
    /// </summary>
    public override void Visit(CloneableNode node)
    {
        PushStateIfNeeded(node);
    }

    public override void Leave(CloneableNode node)
    {
        PopStateIfNeeded(node);
    }

    public override void Visit(StyledText text)
    {
        // With neither a fill nor an outline colour there is nothing to draw. Returning before
        // PushState means no pop is owed.
        if (text.GetFillColor() == ArgbColor3.Empty
            && text.GetOutlineColor() == ArgbColor3.Empty)
        {
            return;
        }
        // This push is unconditional, unlike PushStateIfNeeded, and the PopState at the end of the
        // method matches it.
        PushState(text);
        FontStyle fontStyle = text.GetFont().GetStyle();
        // Synthetic italic is produced by the text's own transform, so the Italic bit is cleared
        // from the font record to avoid slanting twice. For example, Bold|Italic becomes Bold.
        if (text.GetFont().IsSyntheticItalic())
        {
            ApplyTextTransform(text);
            fontStyle &= ~FontStyle.Italic;
        }

        // The returned key identifies the font object that the draw-string record refers to.
        int font_key = ObjectWriter().DrawStringRecord(text.GetFont(), fontStyle);
        PointF location = new PointF(text.GetX(), text.GetTopY());
        if (text.GetFillColor() != ArgbColor3.Empty)
        {
            Writer().WriteDrawStringRecord(font_key, text.GetText(),
                text.GetFillColor(), location, ObjectWriter().Initialize());
        }

        if (text.GetOutlineColor() != ArgbColor3.Empty)
        {
            // Outlines are not drawn, only reported as a warning. Any fill colour has already been
            // drawn above.
            context.WriteItem(LogLevel3.Warning,
                "Rendering of Outlined and Embossed text is not supported upon exporting to EMF.");
        }

        PopState();
    }

    private void ApplyTextTransform(StyledText text)
    {
        Writer().WriteTransformRecord(text.BuildTransform(), MatrixOrder.Prepend);
    }

    public override void Visit(DrawingShape node)
    {
        // Works on a clone of the node, and the children are applied to that clone rather than to
        // the visited node.
        DrawingShape shape = (DrawingShape)node.Clone();
        ItemsVisitor.ApplyToCollection((DrawingElement2)shape, shape.Children());
        // The image data becomes an object record. The returned region supplies both the object
        // index and the pixel bounds used below.
        IndexedRegion region = ObjectWriter().WriteImageRecord(shape.Data());
        System.Drawing.Rectangle rectangle;
        RelativeBounds style = shape.Style();
        rectangle = region.GetBounds();
        float x = (float)rectangle.Left;
        rectangle = region.GetBounds();
        float y = (float)rectangle.Top;
        rectangle = region.GetBounds();
        float width = (float)rectangle.Width;
        rectangle = region.GetBounds();
        RectangleF rect = new RectangleF(x, y, width, (float)rectangle.Height);
        // A null or zero RelativeBounds leaves the region's bounds unchanged. Otherwise the style
        // adjusts the rectangle before it is written.
        if (!RelativeBounds.IsZeroOrNull(style))
        {
            rect = style.ApplyToRectangleF(rect);
        }

        // A DrawingShape writes no push or pop records of its own.
        Writer().WriteRectRecord(region.GetIndex(), rect, shape.Bounds());
    }

    public override void Visit(AnnotationShape shape)
    {
        PushStateIfNeeded(shape);
        int pathKey = ObjectWriter().WritePathRecord(shape.GetGeometry());
        if (shape.GetFill() != null)
        {
            // Fill kind 0 carries a target that is passed straight into the record. Any other kind
            // is first written as a brush object, and its key is paired with the path key.
            if ((int)shape.GetFill().GetKind() == 0)
            {
                Writer().WritePenObjectRecord(pathKey, ((TargetHolder)shape.GetFill()).GetTarget());
            }
            else
            {
                int fillKey = ObjectWriter().WriteBrushRecord(shape.GetFill());
                Writer().WritePenRecord(pathKey, fillKey);
            }
        }

        // The style is written as a pen object, and its key is paired with the same path key as
        // the fill.
        if (shape.GetStyle() != null)
        {
            int styleKey = ObjectWriter().WritePenRecord(shape.GetStyle());
            Writer().WriteBrushRecord(pathKey, styleKey);
        }
        PopStateIfNeeded(shape);
    }

    private void PushStateIfNeeded(IAxcProvider node)
    {
        // A node needs its own state if it has a transform, a clip, or both. PopStateIfNeeded
        // repeats this test so that pushes and pops match.
        if (EmptyChecks.HasNonEmptyContent(node) || EmptyChecks.HasNestedContent(node))
        {
            PushState(node);
        }
    }

    private void PushState(IAxcProvider node)
    {
        EmfRecordWriter writer = Writer();
        int num = stateDepth;
        int num2 = num + 1;
        stateDepth = num2;
        writer.WriteModeRecord(num);
        if (EmptyChecks.HasNonEmptyContent(node))
        {
            // The node's transform is prepended, so it composes with any transform already pushed
            // by enclosing nodes.
            Writer().WriteTransformRecord(node.Format(), MatrixOrder.Prepend);
        }

        if (EmptyChecks.HasNestedContent(node))
        {
            int region_key = ObjectWriter().WritePathRecord(node.Target());
            // The clip path is intersected with the current clip, so nested clips can only shrink
            // the visible area.
            Writer().WriteClipRecord(region_key, CombineMode.Intersect);
        }
    }

    private void PopStateIfNeeded(IAxcProvider node)
    {
        if (EmptyChecks.HasNonEmptyContent(node) || EmptyChecks.HasNestedContent(node))
        {
            PopState();
        }
    }

    private void PopState()
    {
        EmfRecordWriter writer = Writer();
        int num2 = stateDepth - 1;
        stateDepth = num2;
        writer.WriteAltModeRecord(num2);
    }

    private EmfRecordWriter Writer()
    {
        return context.GetContextWriter();
    }

    private EmfRecordWriter2 ObjectWriter()
    {
        return context.GetContextTableWriter();
    }
}
