/*
 * Draws one preset path shape from static geometry tables. Six adjustment values are taken from
 * the shape's adjustments with ids 327 to 332, with built-in defaults for any id that is missing.
 * The canvas state is saved, antialiasing is turned on, and the path is painted with the context's
 * line and fill and the shape's rotation. The state is restored at the end.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class PageRenderer2 : ShapeBase2
{
    /// <summary>
    /// Path points.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Point[] pathPoints;

    /// <summary>
    /// Path types.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly ushort[] pathTypes;

    /// <summary>
    /// Connection points.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Point[] connectionPoints;

    /// <summary>
    /// Path segments.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly SegmentType[] segments;

    /// <summary>
    /// Adjustment values.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int[] adjustValues;

    /// <summary>
    /// Guide formulas.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Guide[] guides;

    /// <summary>
    /// Paints the shape.
    /// </summary>
    internal override void Draw()
    {
        // Position and size are truncated to whole units before building the bounds and the
        // drawing.
        int left = (int)Context.GetLeft();
        int top = (int)Context.GetTop();
        int width = (int)Context.GetWidth();
        int height = (int)Context.GetHeight();
        RectangleF bounds = new RectangleF(left, top, width, height);

        // Preserve graphics state to restore.
        GraphicsState gs = Canvas.Save();

        // Apply smoothing mode.
        Canvas.SetSmoothingMode(SmoothingMode.AntiAlias, true);

        ArrayList adjustments = Context.Shape.Adjustments;

        // Set default values for adjustment parts.
        int adjust0 = -10080;
        int adjust1 = 24300;
        int adjust2 = -3600;
        int adjust3 = 4050;
        int adjust4 = -1800;
        int adjust5 = 4050;

        // The defaults only take effect when at least one adjustment exists. With none,
        // adjustValues keeps whatever it held before, which is null if it was never set.
        if (Context.Shape.Adjustments.Count > 0)
        {
            foreach (ShapeAdjustment adjustment in adjustments)
            {
                // Ids are compared independently, so if an id appears twice the later value wins.
                if (adjustment.GetId() == 327)
                {
                    adjust0 = Convert.ToInt32(adjustment.GetValue());
                }
                if (adjustment.GetId() == 328)
                {
                    adjust1 = Convert.ToInt32(adjustment.GetValue());
                }
                if (adjustment.GetId() == 329)
                {
                    adjust2 = Convert.ToInt32(adjustment.GetValue());
                }
                if (adjustment.GetId() == 330)
                {
                    adjust3 = Convert.ToInt32(adjustment.GetValue());
                }
                if (adjustment.GetId() == 331)
                {
                    adjust4 = Convert.ToInt32(adjustment.GetValue());
                }
                if (adjustment.GetId() == 332)
                {
                    adjust5 = Convert.ToInt32(adjustment.GetValue());
                }
            }
            this.adjustValues = new int[]
                {
                    adjust0,
                    adjust1,
                    adjust2,
                    adjust3,
                    adjust4,
                    adjust5
                };
        }

        ShapeDrawing drawing;
        {
            // Initialize path.
            ShapeGeometry3 geometry = new ShapeGeometry3(
                PageRenderer2.pathPoints,
                PageRenderer2.pathTypes,
                PageRenderer2.segments,
                this.adjustValues,
                PageRenderer2.guides,
                21600,
                21600,
                int.MinValue,
                int.MinValue,
                PageRenderer2.connectionPoints);

            // An automatic fill is changed to white on the context itself, so the change outlasts
            // this call.
            if (Context.GetFill().IsAutomatic())
            {
                Context.GetFill().SetColor(Color.White);
            }

            drawing = new ShapeDrawing(
                ShapeKind5.Path,
                left,
                top,
                width,
                height,
                Context.GetLine().GetColor(),
                Context.GetLine().GetWidth(),
                Context.GetFill().GetBrush(),
                geometry);

            drawing.SetRotation((float)Context.GetRotation());

            // Paints path.
            drawing.Paint(Canvas, Context, bounds);

            // EndDraw runs before the saved graphics state is restored.
            base.EndDraw();
        }

        // Restore graphics state.
        Canvas.Restore(gs);
    }
}
