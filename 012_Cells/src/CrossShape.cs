/*
 * Draws a plus-shaped outline. GetInset works out how far the arms are cut in, taken from the
 * first geometry adjust value or a default. CreatePath walks twelve corner points around that
 * inset, and ApplyBounds shrinks a rectangle to the bar along the longer side before passing it to
 * the base class. CreatePath takes sizes from its bounds argument but takes position from the
 * inherited currentX and currentY.
 */
using System;

internal sealed class CrossShape : ShapeBase3
{
    /// <summary>
    /// The adjust value is in thousandths of a percent of the shorter side: for bounds 200 by 100
    /// and an adjust of 25000, the inset is 100 * 25000 / 100000 = 25. With no geometry or no
    /// adjust values the inset is 24 percent of the shorter side, here 24.
    /// </summary>
    private float GetInset(System.Drawing.RectangleF bounds)
    {
        float num = 0f;
        if (ShapeSettings.GetGeometry() != null)
        {
            if (ShapeSettings.GetGeometry().AdjustValues.Count > 0)
            {
                num = Math.Min(bounds.Width, bounds.Height)
                    * Convert.ToSingle(ShapeSettings.GetGeometry().AdjustValues[0]) / 100000f;
            }
            else
            {
                num = Math.Min(bounds.Width, bounds.Height) * 0.24f;
            }
        }
        else
        {
            num = Math.Min(bounds.Width, bounds.Height) * 0.24f;
        }
        return num;
    }

    internal override System.Drawing.Drawing2D.GraphicsPath CreatePath(System.Drawing.RectangleF bounds)
    {
        System.Drawing.Drawing2D.GraphicsPath graphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
        System.Drawing.PointF[] array = new System.Drawing.PointF[12];
        float num = this.GetInset(bounds);
        // A zero or negative inset would give arms of no width, so the outline becomes the plain
        // bounds rectangle.
        if (num <= 0f)
        {
            graphicsPath.AddRectangle(bounds);
            graphicsPath.CloseFigure();
            return graphicsPath;
        }
        // Points run clockwise from the left edge at height inset. For a 100 by 100 shape at
        // offset zero with inset 24 they begin (0,24), (24,24), (24,0), (76,0) and end at (0,76).
        array[0] = new System.Drawing.PointF(this.currentX, num + this.currentY);
        array[1] = new System.Drawing.PointF(num + this.currentX, num + this.currentY);
        array[2] = new System.Drawing.PointF(num + this.currentX, this.currentY);
        array[3] = new System.Drawing.PointF(bounds.Width - num + this.currentX, this.currentY);
        array[4] = new System.Drawing.PointF(bounds.Width - num + this.currentX, num + this.currentY);
        array[5] = new System.Drawing.PointF(bounds.Width + this.currentX, num + this.currentY);
        array[6] = new System.Drawing.PointF(bounds.Width + this.currentX, bounds.Height - num + this.currentY);
        array[7] = new System.Drawing.PointF(bounds.Width - num + this.currentX, bounds.Height - num + this.currentY);
        array[8] = new System.Drawing.PointF(bounds.Width - num + this.currentX, bounds.Height + this.currentY);
        array[9] = new System.Drawing.PointF(num + this.currentX, bounds.Height + this.currentY);
        array[10] = new System.Drawing.PointF(num + this.currentX, bounds.Height - num + this.currentY);
        array[11] = new System.Drawing.PointF(this.currentX, bounds.Height - num + this.currentY);
        graphicsPath.AddLine(array[0], array[1]);
        graphicsPath.AddLine(array[1], array[2]);
        graphicsPath.AddLine(array[2], array[3]);
        graphicsPath.AddLine(array[3], array[4]);
        graphicsPath.AddLine(array[4], array[5]);
        graphicsPath.AddLine(array[5], array[6]);
        graphicsPath.AddLine(array[6], array[7]);
        graphicsPath.AddLine(array[7], array[8]);
        graphicsPath.AddLine(array[8], array[9]);
        graphicsPath.AddLine(array[9], array[10]);
        graphicsPath.AddLine(array[10], array[11]);
        graphicsPath.AddLine(array[11], array[0]);
        graphicsPath.CloseFigure();
        return graphicsPath;
    }

    internal override System.Drawing.RectangleF ApplyBounds(System.Drawing.RectangleF bounds)
    {
        // The inset comes from ShapeSettings.GetBounds(), the shape's own size, not from the
        // rectangle being adjusted.
        System.Drawing.RectangleF rect = ShapeSettings.GetBounds();
        float num = this.GetInset(rect);
        // A wider shape keeps its horizontal bar, so top and bottom are trimmed by the inset;
        // otherwise left and right are. For a 200 by 100 shape with inset 24, Y grows by 24 and
        // Height shrinks by 48.
        if (rect.Width > rect.Height)
        {
            bounds.Y += num;
            bounds.Height -= 2f * num;
        }
        else
        {
            bounds.X += num;
            bounds.Width -= 2f * num;
        }
        return base.ApplyBounds(bounds);
    }
}
