/*
 * LayoutCursorController keeps a CellBorders2 snapshot of a pointer, holding a position, an extent
 * and button flags that header, frame and cell records update. It reports that snapshot through
 * IPointProvider, scaled by the shared static dpiScale when scaling is enabled. GetBounds instead
 * reads the live mouse position and buttons from native code and keeps only the stored extent.
 * VisitingNode wraps the base child traversal in start and end visitor calls. TrigScaler returns
 * scale times the sine of the angle of (x, y).
 */
using System;
internal sealed class LayoutCursorController : IPointProvider
{
    private CellBorders2 state;

    public LayoutCursorController()
    {
        // The stored state is marked from the start.
        state.SetMarked(true);
    }

    /// <summary>
    /// Shared by every instance and applied only while RenderSettings2 reports DPI scaling enabled.
    /// </summary>
    internal static float dpiScale = 1f;

    internal static BorderEdge ConvertToEdgeKind(LevelKind2 kind)
    {
        switch(kind)
        {
            case LevelKind2.Left:
            return BorderEdge.Left;
            case LevelKind2.Middle:
            return BorderEdge.Middle;
            case LevelKind2.Right:
            return BorderEdge.Right;
            case LevelKind2.XButton1:
            return BorderEdge.XButton1;
            case LevelKind2.XButton2:
            return BorderEdge.XButton2;
            // Unknown kinds are logged and mapped to Left instead of throwing.
            default:
                Logger.Log(StringTable2.Lookup(-2077889557), new object[]{
                    kind});
            return BorderEdge.Left;
        }
    }

    private void SetEdge(BorderEdge edge, bool isSet)
    {
        if (isSet)
        {
            state.SetBit((int)edge);
            return;
        }

        state.ClearBit((int)edge);
    }

    public void SetDimensions(RangeHeader header)
    {
        state.OffsetExtent((float)header.OriginX, (float)header.OriginY);
    }

    public void OffsetBy(FrameRecord3 frame)
    {
        // Adds the frame's Right and Bottom to the stored left and top edges, so repeated calls
        // accumulate.
        state.SetLeftEdge(state.LeftEdge() + frame.Right);
        state.SetTopEdge(state.TopEdge() + frame.Bottom);
    }

    public void ApplyEdgeOption(TableCellRecord record)
    {
        bool isSet = record.Shading == FlagState.On;
        SetEdge(ConvertToEdgeKind(record.Alignment), isSet);
    }

    public CellBorders2 GetOrigin()
    {
        // With scaling on and dpiScale 1.5, a stored left edge of 10 is reported as 15 (Math.Round
        // of 15.0).
        CellBorders2 origin = state;
        if (RenderSettings2.IsDpiScalingEnabled())
        {
            origin.SetLeftEdge((int)Math.Round((double)(origin.LeftEdge() * dpiScale)));
            origin.SetTopEdge((int)Math.Round((double)(origin.TopEdge() * dpiScale)));
        }

        return origin;
    }

    public CellBorders2 GetPoint(int index)
    {
        // Only index 0 is defined; any other index yields a default CellBorders2.
        if (index == 0)
        {
            return GetOrigin();
        }

        return default(CellBorders2);
    }

    public CellBorders2 GetBounds()
    {
        MouseButtons buttons;
        int x, y;
        // Position comes from the live mouse and is scaled like GetOrigin; the extent comes from
        // the stored state.
        buttons = NativeMethods.GetMouseState(out x, out y);
        if (RenderSettings2.IsDpiScalingEnabled())
        {
            x = (int)Math.Round((double)(x * dpiScale));
            y = (int)Math.Round((double)(y * dpiScale));
        }

        FloatPoint extent;
        CellBorders2 bounds;
        bounds = default(CellBorders2);
        bounds.SetMarkedState(true);
        bounds.SetLeftEdge(x);
        bounds.SetTopEdge(y);
        extent = state.GetExtent();
        float horizontal = extent.Horizontal();
        extent = state.GetExtent();
        bounds.SetExtent(horizontal, extent.Vertical());
        // Each mouse button bit sets its matching BorderEdge flag.
        bounds[BorderEdge.Left] = (buttons & MouseButtons.Left) != 0;
        bounds[BorderEdge.Right] = (buttons & MouseButtons.Right) != 0;
        bounds[BorderEdge.Middle] = (buttons & MouseButtons.Middle) != 0;
        bounds[BorderEdge.XButton1] = (buttons & MouseButtons.XButton1) != 0;
        bounds[BorderEdge.XButton2] = (buttons & MouseButtons.XButton2) != 0;
        return bounds;
    }

    public void SetOrigin(double x, double y)
    {
        // Coordinates are truncated by the int cast, and no DPI scaling is applied here.
        NativeMethods.SetCursorPosition(IntPtr.Zero, (int)x, (int)y);
    }
}
internal sealed class VisitingNode : CompositeNode5
{
    public VisitingNode()
    {
    }

    public override void Accept(NodeVisitor2 visitor)
    {
        // The visitor sees VisitStart before and VisitEnd after the base traversal.
        visitor.VisitStart(this);
        base.Accept(visitor);
        visitor.VisitEnd(this);
    }
}
internal sealed class TrigScaler : ITernaryFunction
{
    public TrigScaler() : base()
    {
    }

    public double Apply(double scale, double x, double y)
    {
        // sin(atan2(y, x)) equals y divided by the distance from the origin: for x 3, y 4 and
        // scale 10 the result is 8, and at (0, 0) atan2 gives 0, so the result is 0.
        return scale * Math.Sin(Math.Atan2(y, x));
    }
}
