/*
 * Draws one preset shape into the render context's box. It reads up to four adjustment values and
 * builds a ShapeGeometry3 from static point, segment and guide tables in a 21600-by-21600
 * coordinate space. It then renders the shape with the context's line, fill and rotation, and
 * draws the text. Canvas state is saved first and restored last, so the anti-alias setting does
 * not outlast this call.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;

    internal sealed class CustomShape : ShapeBase2
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly Point[] Points;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly ushort[] SegmentInfo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly Point[] ConnectionPoints;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly SegmentType[] SegmentTypes;

        /// <summary>
        /// Holds the adjustments Draw last read. It is reassigned only when the shape has at least
        /// one adjustment; otherwise the earlier array, or null, goes to the geometry.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int[] Adjustments;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly Guide[] Guides;

        internal override void Draw()
        {
            // Position and size are truncated to whole units, so the rectangle passed to Render
            // has integer edges.
            int x = (int)RenderContext.GetLeft();
            int y = (int)RenderContext.GetTop();
            int width = (int)RenderContext.GetWidth();
            int height = (int)RenderContext.GetHeight();
            RectangleF rectangleF = new RectangleF((float) x,(float) y,(float) width,(float) height);
            System.Drawing.Drawing2D.GraphicsState gs = Canvas3.Save();
            Canvas3.SetSmoothingMode(SmoothingMode.AntiAlias, true);
            ArrayList arrayList = RenderContext.ShapeInfo.Adjustments;
            // Defaults for the four adjustments. Each is replaced by an entry with property id
            // 327, 328, 329 or 330, and if an id repeats, the last entry in the list wins.
            int num1 = -8280;
            int num2 = 24300;
            int num3 = -1800;
            int num4 = 4050;
            if (RenderContext.ShapeInfo.Adjustments.Count > 0)
            {
                foreach (ShapeAdjustment adjustment in arrayList)
                {
                    if (adjustment.GetPropertyId() == 327)
                        num1 = Convert.ToInt32(adjustment.GetValue());
                    if (adjustment.GetPropertyId() == 328)
                        num2 = Convert.ToInt32(adjustment.GetValue());
                    if (adjustment.GetPropertyId() == 329)
                        num3 = Convert.ToInt32(adjustment.GetValue());
                    if (adjustment.GetPropertyId() == 330)
                        num4 = Convert.ToInt32(adjustment.GetValue());
                }
                this.Adjustments = new int[4] { num1, num2, num3, num4 };
            }
            ShapeGeometry3 geometry = new ShapeGeometry3(Points, SegmentInfo, SegmentTypes, this.Adjustments, Guides, 21600, 21600, int.MinValue, int.MinValue, ConnectionPoints);
            // An undefined fill is set to white on the context itself, so the change remains after
            // Draw returns.
            if (RenderContext.GetFill().IsUndefined())
                RenderContext.GetFill().SetColor(Color.White);
            ShapeDrawing drawing = new ShapeDrawing(ShapeKind5.Octagon, x, y, width, height, RenderContext.GetLine().GetColor(), RenderContext.GetLine().GetWidth(), RenderContext.GetFill().GetColor(), geometry);
            drawing.SetRotation((float) RenderContext.GetRotation());
            drawing.Render(Canvas3, RenderContext, rectangleF);
            this.DrawText();
            Canvas3.Restore(gs);
        }
    }
