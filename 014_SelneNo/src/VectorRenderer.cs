/*
 * Abstract base for walking WMF and EMF records: CreateFor picks a subclass by format, and
 * Initialize must run before any other call. Initialize binds the reader and target, builds the
 * handle table, a fresh graphics state, a save stack and default bounds, then calls the subclass
 * hook and reports readiness. Protected helpers let subclasses change the graphics state, the
 * handle table or the current point, or forward transformed rectangles and points to the target.
 * PushState and PopState save and restore bounds and graphics state on one shared stack.
 */
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

internal abstract class VectorRenderer
{
    private ImageInfoReader document;

    protected MetafileRendererBase target;

    private GraphicsState3 graphicsState;

    /// <summary>
    /// Holds pairs pushed by PushState: bounds first, then graphics state.
    /// </summary>
    private Stack stateStack;

    private HandleTable handleTable;

    /// <summary>
    /// Origin and size; Initialize resets it to the reader's default size at the origin.
    /// </summary>
    private RectangleF bounds = RectangleF.Empty;

    /// <summary>
    /// Set by MoveTo and BeginPath and read back through GetOrigin.
    /// </summary>
    private PointF currentPoint = PointF.Empty;

    /// <summary>
    /// Set by subclasses; Initialize copies it into the caller's flag.
    /// </summary>
    protected bool isReady;

    protected VectorRenderer()
    {
    }

    internal static VectorRenderer CreateFor(FormatKind kind)
    {
        // WMF and placeable WMF get BoundsCalculator2; EMF, EMF+ and dual EMF get
        // EmfBoundsCalculator; any other kind throws.
        if (kind == FormatKind.Wmf || kind == FormatKind.WmfPlaceable)
        {
            return new BoundsCalculator2();
        }
        if (kind == FormatKind.Emf || kind == FormatKind.EmfPlus || kind == FormatKind.EmfPlusDual)
        {
            return new EmfBoundsCalculator();
        }
        throw new System.InvalidOperationException(StringDecoder.DecodeString(312832546));
    }

    [PortingHint(true)]
    protected abstract void OnInitialize();

    internal void Initialize(ImageInfoReader reader, MetafileRendererBase renderer)
    {
        // Uses a fresh flag whose result the caller never sees.
        Initialize(reader, renderer, new ProcessingFlag());
    }

    internal void Initialize(ImageInfoReader reader, MetafileRendererBase renderer, ProcessingFlag flag)
    {
        document = reader;
        target = renderer;
        FormatKind kind = document.GetFormatKind();
        if (kind == FormatKind.Wmf || kind == FormatKind.WmfPlaceable)
        {
            // WMF tables use false and start with reserved empty slots; EMF tables use true and
            // start with the stock objects.
            handleTable = new HandleTable(false);
            ReserveHandles();
        }
        else if (kind == FormatKind.Emf || kind == FormatKind.EmfPlus || kind == FormatKind.EmfPlusDual)
        {
            handleTable = new HandleTable(true);
            AddStockObjects();
        }
        else
        {
            throw new System.InvalidOperationException(StringDecoder.DecodeString(312832546));
        }
        graphicsState = new GraphicsState3(this);
        stateStack = new Stack();
        bounds = new RectangleF(PointF.Empty, ImageInfoReader.GetDefaultSize());
        // Skipped for plain WMF only, so placeable WMF still begins recording, and also skipped
        // when no target is given.
        if (document.GetFormatKind() != FormatKind.Wmf && target != null)
        {
            target.OnBeginRecording();
        }
        // Runs after all state exists so the subclass can use it; the flag is set afterwards, so
        // isReady must be set inside OnInitialize for the flag to see it.
        OnInitialize();
        flag.SetFlagged(IsReady());
    }

    private void ReserveHandles()
    {
        // One null entry per palette entry: a count of 3 registers three nulls. The comparison
        // widens to long.
        for (uint i = 0u; (long)(ulong)i < document.GetPaletteCount(); i++)
        {
            handleTable.Register(null);
        }
    }

    internal void PushState()
    {
        // The state is cloned after being pushed, so later changes leave the saved copy intact.
        stateStack.Push(bounds);
        stateStack.Push(graphicsState);
        graphicsState = graphicsState.Clone();
        target.OnEndRecording();
    }

    internal void PopState()
    {
        // Pops reverse the push order (state, then bounds); an unmatched PopState throws because
        // Stack.Pop on an empty stack throws InvalidOperationException.
        target.OnFlush();
        graphicsState = (GraphicsState3)stateStack.Pop();
        bounds = (RectangleF)stateStack.Pop();
    }

    internal void SetOrigin(PointF origin)
    {
        // SetOrigin keeps the size, and SetSize keeps the origin.
        bounds = new RectangleF(origin.X, origin.Y, bounds.Width, bounds.Height);
    }

    internal void SetSize(SizeF size)
    {
        bounds = new RectangleF(bounds.X, bounds.Y, size.Width, size.Height);
    }

    private void AddStockBrush(ArgbColor color)
    {
        BrushObject brush = new BrushObject();
        // The transparent stock brush gets the Null style instead of a color; stock pens below do
        // the same.
        if (color == ArgbColor.Transparent)
        {
            brush.SetStyle(PenFlags.Null);
        }
        else
        {
            brush.SetColor(color);
        }
        handleTable.Register(brush);
    }

    private void AddStockPen(ArgbColor color)
    {
        PenObject pen = new PenObject();
        if (color == ArgbColor.Transparent)
        {
            pen.SetStyleFlags(PenStyleFlags.Null);
        }
        else
        {
            pen.SetPenColor(color);
        }
        handleTable.Register(pen);
    }

    private void AddStockFont(string faceName)
    {
        FontObject font = new FontObject();
        font.SetFaceName(faceName);
        handleTable.Register(font);
    }

    private void AddDeviceContextObject()
    {
        DeviceContextObject item = new DeviceContextObject();
        handleTable.Register(item);
    }

    /// <summary>
    /// Fixed registration order: six brushes (white, 192 gray, gray, 64 gray, black, null), four
    /// pens (white, black, two null), five fonts, a palette, two more fonts and two device-context
    /// objects, 20 entries in all.
    /// </summary>
    private void AddStockObjects()
    {
        AddStockBrush(ArgbColor.White);
        AddStockBrush(new ArgbColor(192, 192, 192));
        AddStockBrush(ArgbColor.Gray);
        AddStockBrush(new ArgbColor(64, 64, 64));
        AddStockBrush(ArgbColor.Black);
        AddStockBrush(ArgbColor.Transparent);
        AddStockPen(ArgbColor.White);
        AddStockPen(ArgbColor.Black);
        AddStockPen(ArgbColor.Transparent);
        AddStockPen(ArgbColor.Transparent);
        AddStockFont(StringDecoder.DecodeString(312606792));
        AddStockFont(StringDecoder.DecodeString(312486370));
        AddStockFont(StringDecoder.DecodeString(312606792));
        AddStockFont(StringDecoder.DecodeString(312833479));
        AddStockFont(StringDecoder.DecodeString(312606792));
        handleTable.Register(new PaletteObject());
        AddStockFont(StringDecoder.DecodeString(312606792));
        AddStockFont(StringDecoder.DecodeString(312606792));
        AddDeviceContextObject();
        AddDeviceContextObject();
    }

    internal ImageInfoReader GetDocument()
    {
        return document;
    }

    internal GraphicsState3 GetGraphicsState()
    {
        return graphicsState;
    }

    internal RectangleF GetBounds()
    {
        return bounds;
    }

    /// <summary>
    /// The transformed rectangle goes to the target as the new window; DrawRectangle sends it as
    /// the viewport instead.
    /// </summary>
    protected void FillRectangle(RectangleF rect)
    {
        target.OnWindowChanged(TransformRectangle(rect));
    }

    protected void DrawRectangle(RectangleF rect)
    {
        target.OnViewportChanged(TransformRectangle(rect));
    }

    protected void TranslateRegion(SizeF offset)
    {
        System.Drawing.Region clip = GetGraphicsState().GetClip();
        // Only the M11 and M22 scale factors are applied: offset (10,5) with M11=2 and M22=3 moves
        // the clip by (20,15), ignoring shear, rotation and translation.
        clip.Translate(offset.Width * GetGraphicsState().GetTransform().M11, offset.Height * GetGraphicsState().GetTransform().M22);
    }

    protected void SetColor(ArgbColor color)
    {
        GetGraphicsState().SetColor(color);
    }

    protected void SetPen(PenInfo pen)
    {
        // SetPen, SetPosition, SetScale, ApplyOrigin, ApplySize and ApplyScale follow their change
        // with Update, while SetColor, SetLineCap, SetClipRegion, SetBrushColor and SetBrush do
        // not.
        GetGraphicsState().SetPen(pen);
        GetGraphicsState().Update();
    }

    protected void SetPosition(PointF position)
    {
        GetGraphicsState().SetPosition(position);
        GetGraphicsState().Update();
    }

    protected void SetScale(SizeF scale)
    {
        GetGraphicsState().SetScale(scale);
        GetGraphicsState().Update();
    }

    protected void ApplyOrigin(PointF origin)
    {
        SetOrigin(origin);
        GetGraphicsState().Update();
    }

    protected void ApplySize(SizeF size)
    {
        SetSize(size);
        GetGraphicsState().Update();
    }

    protected void AddCommand(IItemProvider item)
    {
        GetCommands().Register(item);
    }

    protected void SetLineCap(int lineCap)
    {
        GetGraphicsState().SetLineCap(lineCap);
    }

    /// <summary>
    /// Removes the entry at this index from the handle table.
    /// </summary>
    protected void AddStyle(int index)
    {
        GetCommands().Unregister(index);
    }

    protected void SetClipRegion(ClipRegion region)
    {
        GetGraphicsState().SetClipRegion(region);
    }

    protected void SetBrushColor(ArgbColor color)
    {
        GetGraphicsState().SetBrushColor(color);
    }

    protected void SetBrush(BrushInfo brush)
    {
        GetGraphicsState().SetBrush(brush);
    }

    protected void MoveTo(PointF point)
    {
        SetCurrentPoint(point);
        // MoveTo only moves the current point and turns anti-aliasing off; BeginPath draws the
        // point first.
        target.SetAntiAlias(false);
    }

    protected void BeginPath(PointF point)
    {
        target.DrawPoint(point);
        SetCurrentPoint(point);
    }

    protected void ClipToRect(RectangleF rect)
    {
        // Passed to the target untransformed, unlike FillRectangle and DrawRectangle.
        target.FillRectangle(rect);
    }

    internal PointF GetOrigin()
    {
        // Returns the current point, not the origin of bounds.
        return currentPoint;
    }

    internal void SetCurrentPoint(PointF point)
    {
        currentPoint = point;
    }

    internal HandleTable GetCommands()
    {
        return handleTable;
    }

    internal static FillMode ToFillMode(Region2 mode)
    {
        if (mode == Region2.Alternate)
        {
            return FillMode.Alternate;
        }
        if (mode == Region2.Winding)
        {
            return FillMode.Winding;
        }
        // Any value other than Alternate or Winding throws, with the mode formatted into the
        // message.
        throw new System.InvalidOperationException(string.Format(StringDecoder.DecodeString(312833496), (object)mode));
    }

    private RectangleF TransformRectangle(RectangleF rect)
    {
        // Only the top-left and bottom-right corners are transformed: (0,0,10,5) scaled by 2 gives
        // (0,0)-(20,10). If the transform flips an axis, FromLTRB yields a negative width or
        // height.
        PointF[] points = new PointF[2] { new PointF(rect.X, rect.Y), new PointF(rect.X + rect.Width, rect.Y + rect.Height) };
        GetGraphicsState().GetTransform().TransformPoints(points);
        return RectangleF.FromLTRB(points[0].X, points[0].Y, points[1].X, points[1].Y);
    }

    /// <summary>
    /// Changes both the bounds size and the viewport scale before Update.
    /// </summary>
    protected void ApplyScale(SizeF size)
    {
        SetSize(size);
        GetGraphicsState().SetViewportScale(size);
        GetGraphicsState().Update();
    }

    internal bool IsReady()
    {
        return isReady;
    }
}
