/*
 * Base for metafile players. CreateRenderer picks a subclass by metafile kind, and Begin prepares
 * shared state before calling the subclass's Render. Begin fills an object table, with empty slots
 * for WMF or a fixed set of stock objects for EMF kinds. It then creates the render state and a
 * state stack, and sets the bounds to the default page size. During Render the subclass calls the
 * protected helpers, which change the state, bounds, current point or object table, or pass
 * transformed rectangles to the renderer.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

/// <summary>
/// Base of the metafile players that replay drawing records on a renderer.
/// </summary>
internal abstract class VectorRenderer3
{
    private DrawingFileReader fileReader;
    protected GraphicsRendererBase renderer;
    private RenderState2 state;
    private Stack stateStack;
    private IdentifiedCollection objects;
    /// <summary>
    /// Set by subclasses while Render runs; Begin copies it into the flag holder only after Render
    /// returns.
    /// </summary>
    protected bool isRasterized;

    [PortingFlag(true)]
    protected abstract void Render();

    private RectangleF bounds = RectangleF.Empty;
    private PointF currentPoint = PointF.Empty;

    /// <summary>
    /// WMF kinds get EmfPlusRecordPlayer and the three EMF kinds get MetafilePlayer; any other kind
    /// throws.
    /// </summary>
    internal static VectorRenderer3 CreateRenderer(MetafileKind kind)
    {
        switch (kind)
        {
            case MetafileKind.Wmf:
            case MetafileKind.WmfPlaceable:
                return new EmfPlusRecordPlayer();
            case MetafileKind.Emf:
            case MetafileKind.EmfPlus:
            case MetafileKind.EmfPlusDual:
                return new MetafilePlayer();
            default:
                throw new InvalidOperationException(StringTable.GetString(1522542158));
        }
    }

    internal void Begin(DrawingFileReader reader, GraphicsRendererBase graphicsRenderer)
    {
        // Uses a fresh FlagHolder, so the caller never sees the rasterized result.
        this.Begin(reader, graphicsRenderer, new FlagHolder());
    }

    internal void Begin(DrawingFileReader reader, GraphicsRendererBase graphicsRenderer, FlagHolder flags)
    {
        this.fileReader = reader;
        this.renderer = graphicsRenderer;
        MetafileKind kind = this.fileReader.GetFormatKind();
        switch (kind)
        {
            case MetafileKind.Wmf:
            case MetafileKind.WmfPlaceable:
                this.objects = new IdentifiedCollection(false);
                this.FillEmptyObjects();
                break;
            case MetafileKind.Emf:
            case MetafileKind.EmfPlus:
            case MetafileKind.EmfPlusDual:
                this.objects = new IdentifiedCollection(true);
                this.AddStockObjects();
                break;
            default:
                throw new InvalidOperationException(StringTable.GetString(1522542158));
        }

        this.state = new RenderState2(this);
        this.stateStack = new Stack();
        this.bounds = new RectangleF(PointF.Empty, DrawingFileReader.GetDefaultPageSize());
        // Plain WMF skips the flush, while placeable WMF and all EMF kinds flush first; a null
        // renderer is never flushed.
        if (this.fileReader.GetFormatKind() != MetafileKind.Wmf && this.renderer != null)
        {
            this.renderer.Flush();
        }

        // Render runs only after the object table, state, stack and bounds exist, because the
        // helpers read them.
        this.Render();
        flags.SetActive(this.IsRasterized());
    }

    private void FillEmptyObjects()
    {
        // Adds one null entry for each unit of GetPayloadSize, so a size of 0 leaves the table
        // empty.
        for (uint i = 0; i < this.fileReader.GetPayloadSize(); i++)
        {
            this.objects.Add(null);
        }
    }

    internal void SaveState()
    {
        // The bounds are pushed first and the state on top, the reverse of the order in which
        // RestoreState pops them. The current state becomes the result of Clone, so the pushed
        // object is not the one edited afterwards.
        this.stateStack.Push(this.bounds);
        this.stateStack.Push(this.state);
        this.state = this.state.Clone();
        this.renderer.Save();
    }

    internal void RestoreState()
    {
        // Must follow a matching SaveState: an empty stack makes Stack.Pop throw
        // InvalidOperationException, and a different push order would make the casts fail.
        this.renderer.Restore();
        this.state = (RenderState2)this.stateStack.Pop();
        this.bounds = (RectangleF)this.stateStack.Pop();
    }

    internal void SetCurrentLocation(PointF location)
    {
        // Replaces only the position and keeps the width and height; SetCurrentSize does the
        // reverse.
        this.bounds = new RectangleF(location.X, location.Y, this.bounds.Width, this.bounds.Height);
    }

    internal void SetCurrentSize(SizeF size)
    {
        this.bounds = new RectangleF(this.bounds.X, this.bounds.Y, size.Width, size.Height);
    }

    private void AddBrush(ArgbColor color)
    {
        BrushRecord brush = new BrushRecord();
        // ArgbColor.Color00000000 gives a brush with the null style instead of a color; AddPen
        // treats that color the same way.
        if (color == ArgbColor.Color00000000)
        {
            brush.SetBrushStyle(LogBrushStyle.Null);
        }
        else
        {
            brush.SetForeColor(color);
        }

        this.objects.Add(brush);
    }

    private void AddPen(ArgbColor color)
    {
        PenStyle3 pen = new PenStyle3();
        if (color == ArgbColor.Color00000000)
        {
            pen.SetLineFlags(PenLineStyle.Null);
        }
        else
        {
            pen.SetBrush(color);
        }

        this.objects.Add(pen);
    }

    private void AddFont(string faceName)
    {
        FontDescriptor font = new FontDescriptor();
        font.SetFaceName(faceName);
        this.objects.Add(font);
    }

    private void AddKindOverride()
    {
        KindOverride kindOverride = new KindOverride();
        this.objects.Add(kindOverride);
    }

    private void AddStockObjects()
    {
        // Adds twenty entries in a fixed order: six brushes, four pens, five fonts, an
        // OffsetTable, two more fonts and two KindOverride objects. The call order fixes each
        // entry's place in the table.
        this.AddBrush(ArgbColor.ColorFFFFFFFF);
        this.AddBrush(new ArgbColor(192, 192, 192));
        this.AddBrush(ArgbColor.ColorFF808080);
        this.AddBrush(new ArgbColor(64, 64, 64));
        this.AddBrush(ArgbColor.ColorFF000000);
        this.AddBrush(ArgbColor.Color00000000);
        this.AddPen(ArgbColor.ColorFFFFFFFF);
        this.AddPen(ArgbColor.ColorFF000000);
        this.AddPen(ArgbColor.Color00000000);
        this.AddPen(ArgbColor.Color00000000);
        this.AddFont(StringTable.GetString(1523014845));
        this.AddFont(StringTable.GetString(1522889997));
        this.AddFont(StringTable.GetString(1523014845));
        this.AddFont(StringTable.GetString(1522542125));
        this.AddFont(StringTable.GetString(1523014845));
        this.objects.Add(new OffsetTable());
        this.AddFont(StringTable.GetString(1523014845));
        this.AddFont(StringTable.GetString(1523014845));
        this.AddKindOverride();
        this.AddKindOverride();
    }

    internal DrawingFileReader GetContext()
    {
        return this.fileReader;
    }

    internal RenderState2 GetState()
    {
        return this.state;
    }

    internal RectangleF GetBounds()
    {
        return this.bounds;
    }

    protected void DrawRectangle(RectangleF rectangle)
    {
        // Maps the rectangle through the current transform and then hands it to the renderer's
        // ClipToRectangle; FillRectangle does the same with IntersectClip.
        this.renderer.ClipToRectangle(this.TransformRectangle(rectangle));
    }

    protected void FillRectangle(RectangleF rectangle)
    {
        this.renderer.IntersectClip(this.TransformRectangle(rectangle));
    }

    protected void Translate2(SizeF offset)
    {
        // Only the scale entries M11 and M22 are applied, so an offset of (10, 5) under scales 2
        // and 3 moves the clip region by (20, 15).
        this.GetState().GetClipRegion().Translate(
            offset.Width * this.GetState().GetTransform().M11,
            offset.Height * this.GetState().GetTransform().M22);
    }

    protected void SetColor(ArgbColor color)
    {
        this.GetState().SetPrimaryColor(color);
    }

    protected void ApplyTransform(TextAlignment mode)
    {
        this.GetState().SetSizingMode(mode);
        // Rebuilds the base transform right after the change, as the other offset, scale, location
        // and size setters also do.
        this.GetState().UpdateBaseTransform();
    }

    protected void SetOffset(PointF location)
    {
        this.GetState().SetLocation(location);
        this.GetState().UpdateBaseTransform();
    }

    protected void SetScale(SizeF size)
    {
        this.GetState().SetSize(size);
        this.GetState().UpdateBaseTransform();
    }

    protected void SetLocation(PointF location)
    {
        // Changes the player's bounds rather than the render state, then rebuilds the state's
        // transform.
        this.SetCurrentLocation(location);
        this.GetState().UpdateBaseTransform();
    }

    protected void SetSize(SizeF size)
    {
        this.SetCurrentSize(size);
        this.GetState().UpdateBaseTransform();
    }

    protected void AddCommand(IVersionedItem item)
    {
        this.GetCommands().Add(item);
    }

    protected void SetOpacity(int value)
    {
        this.GetState().ApplyElement(value);
    }

    protected void AddIntCommand(int index)
    {
        // Passes the index to the object table's Remove.
        this.GetCommands().Remove(index);
    }

    protected void SetFont(MapMode mode)
    {
        this.GetState().SetAnchorMode(mode);
    }

    protected void SetFillColor(ArgbColor color)
    {
        this.GetState().SetSecondaryColor(color);
    }

    protected void SetRenderHint(PolyFillMode mode)
    {
        this.GetState().SetFlipFlags(mode);
    }

    protected void MoveTo(PointF point)
    {
        this.SetPoint(point);
        // Only updates the current point and turns antialiasing off; nothing is drawn.
        this.renderer.SetAntialias(false);
    }

    protected void LineTo(PointF point)
    {
        // Draws at the target point before making it the current point.
        this.renderer.DrawPoint(point);
        this.SetPoint(point);
    }

    protected void ClipRectangle(RectangleF rectangle)
    {
        // The rectangle goes to the renderer untransformed, unlike in DrawRectangle and
        // FillRectangle.
        this.renderer.FillRectangle(rectangle);
    }

    internal PointF GetPoint()
    {
        return this.currentPoint;
    }

    internal void SetPoint(PointF point)
    {
        this.currentPoint = point;
    }

    internal IdentifiedCollection GetCommands()
    {
        return this.objects;
    }

    internal static FillMode ToFillMode(FillRuleMode mode)
    {
        switch (mode)
        {
            case FillRuleMode.Alternate:
                return FillMode.Alternate;
            case FillRuleMode.Winding:
                return FillMode.Winding;
            default:
                // Any mode other than Alternate or Winding throws, with the mode included in the
                // message.
                throw new InvalidOperationException(string.Format(StringTable.GetString(1522542096), mode));
        }
    }

    private RectangleF TransformRectangle(RectangleF rectangle)
    {
        // Maps only the top-left and bottom-right corners and spans a rectangle between them
        // without reordering. For example, (10, 20, 30, 40) under a uniform scale of 2 gives left
        // 20, top 40, right 80 and bottom 120.
        PointF[] points = new PointF[]
        {
            new PointF(rectangle.X, rectangle.Y),
            new PointF(rectangle.X + rectangle.Width, rectangle.Y + rectangle.Height)
        };
        this.GetState().GetTransform().TransformPoints(points);
        return RectangleF.FromLTRB(points[0].X, points[0].Y, points[1].X, points[1].Y);
    }

    protected void ApplySize(SizeF size)
    {
        SizeF referenceSize = size;
        // Sets both the bounds size and the state's reference size to the same value before
        // rebuilding the transform.
        this.SetCurrentSize(referenceSize);
        this.GetState().SetReferenceSize(referenceSize);
        this.GetState().UpdateBaseTransform();
    }

    internal bool IsRasterized()
    {
        return this.isRasterized;
    }
}
