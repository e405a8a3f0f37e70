/*
 * Renders one callout shape by combining fixed path tables with four adjustment values on a 21600
 * by 21600 grid and handing the result to ShapeDrawing. Render truncates the shape's position and
 * size to whole units. It saves the canvas state and turns on anti-aliasing, then restores the
 * state after EndRender. An empty fill on the render context is set to white before drawing.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class ShapeDrawer : ShapeBase2
{
    private static readonly Point[] vertices;
    private static readonly ushort[] segmentCounts;
    private static readonly Point[] textBoxPoints;
    private static readonly SegmentType[] segmentTypes;
    /// <summary>
    /// Kept between calls and rebuilt only when the shape has adjustments. A shape without them
    /// reuses the previous values, or null on the first call.
    /// </summary>
    private int[] adjustValues;
    private static readonly Guide[] guides;
    internal override void Render()
    {
        int left = (int)RenderContext.GetLeft();
        int top = (int)RenderContext.GetTop();
        int width = (int)RenderContext.GetWidth();
        int height = (int)RenderContext.GetHeight();
        RectangleF bounds = new RectangleF(left, top, width, height);
        GraphicsState state = Canvas3.Save();
        Canvas3.SetSmoothingMode(SmoothingMode.AntiAlias, true);
        ArrayList adjustments = RenderContext.Shape.Adjustments;
        // These defaults are used when an id is missing. Adjustments with ids 327 to 330 override
        // the first to fourth values.
        int adjust1 = -1800;
        int adjust2 = 24300;
        int adjust3 = -1800;
        int adjust4 = 4050;
        if (RenderContext.Shape.Adjustments.Count > 0)
        {
            // A repeated id keeps the value of its last match, and other ids are ignored.
            foreach (ShapeAdjustment adjustment in adjustments)
            {
                if (adjustment.GetId() == 327)
                {
                    adjust1 = Convert.ToInt32(adjustment.GetValue());
                }
                if (adjustment.GetId() == 328)
                {
                    adjust2 = Convert.ToInt32(adjustment.GetValue());
                }
                if (adjustment.GetId() == 329)
                {
                    adjust3 = Convert.ToInt32(adjustment.GetValue());
                }
                if (adjustment.GetId() == 330)
                {
                    adjust4 = Convert.ToInt32(adjustment.GetValue());
                }
            }
            adjustValues = new int[] { adjust1, adjust2, adjust3, adjust4 };
        }
        ShapeGeometry3 geometry = new ShapeGeometry3(vertices, segmentCounts, segmentTypes, adjustValues, guides, 21600, 21600, int.MinValue, int.MinValue, textBoxPoints);
        if (RenderContext.GetFill().IsEmpty())
        {
            RenderContext.GetFill().SetColor(Color.White);
        }
        ShapeDrawing drawing = new ShapeDrawing(ShapeKind5.BorderCallout90, left, top, width, height, RenderContext.GetLine().GetColor(), RenderContext.GetLine().GetWidth(), RenderContext.GetFill().GetFillData(), geometry);
        // Rotation is applied to the drawing object itself rather than to the canvas state saved
        // above.
        drawing.SetRotation((float)RenderContext.GetRotation());
        drawing.Draw(Canvas3, RenderContext, bounds);
        base.EndRender();
        Canvas3.Restore(state);
    }
}
