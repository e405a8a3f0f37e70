/*
 * Draws a rounded-rectangle callout with a wedge pointing to a tip, and places its text. Both
 * methods read adjustments 327 and 328 from the shared `RenderContext` geometry, or fall back to
 * 1111 and 26041. Each value is scaled by 1/21600 of the width or height to get the tip offset.
 * Each method then sorts the tip into one of eight angular sectors around the shape. `CreatePath`
 * uses the sector to choose the edge and the fractions along it where the wedge base sits. For
 * negative adjustments it also moves the body so the tip lands on the bounds' edge. `DrawLabel`
 * runs the same classification so its text rectangle follows the body, then applies insets and
 * draws the text.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class WedgeCalloutGeometry : ShapeBase2
{
    /// <summary>
    /// B is the shape's bounds. The path is built clockwise from the top-left corner arc, and the
    /// two wedge lines are placed between the arcs of the edge that holds the wedge, so the outline
    /// stays one continuous figure.
    /// </summary>
    internal override GraphicsPath CreatePath(RectangleF B)
    {
        ShapeAdjustment fds;
        PointF[] pointFs = new PointF[7];
        GraphicsPath val = new GraphicsPath();
        // Corner arc size is 30% of the shorter side; for example, B of 200×100 gives 2 × 100 ×
        // 0.15 = 30.
        float num5 = 2f * Math.Min(B.Width, B.Height) * 0.15f;
        // num and num2 are the raw adjustment values in 1/21600 units; their signs carry the tip
        // direction, while num3 and num4 hold the magnitudes.
        float num = 1111f;
        float num2 = 26041f;
        float num3 = 0f;
        float num4 = 0f;
        ArrayList grp = RenderContext.Geometry.Adjustments;
        if (grp.Count > 0)
        {
            foreach (ShapeAdjustment item in grp)
            {
                fds = item;
                // Only ids 327 and 328 are used. If an id appears twice, the later value wins.
                int num6 = fds.GetId();
                if (num6 == 327)
                {
                    num = Convert.ToSingle(fds.GetValue());
                }
                else if (num6 == 328)
                {
                    num2 = Convert.ToSingle(fds.GetValue());
                }
            }
            num3 = Math.Abs(B.Width * (num / 21600f));
            num4 = Math.Abs(B.Height * (num2 / 21600f));
            // With adjustments present and both values positive, a tip inside the bounds gives a
            // plain rounded rectangle with no wedge. For example, 10800 and 10800 on 200×100 gives
            // offsets 100 and 50, so the method returns early.
            if (num > 0f && num2 > 0f && num3 <= B.Width && num4 <= B.Height)
            {
                RectangleF rect = new RectangleF(B.Location, new SizeF(num5, num5));
                val.AddArc(rect, 180f, 90f);
                rect.X = B.Right - num5;
                val.AddArc(rect, 270f, 90f);
                rect.Y = B.Bottom - num5;
                val.AddArc(rect, 0f, 90f);
                rect.X = B.Left;
                val.AddArc(rect, 90f, 90f);
                val.CloseFigure();
                return val;
            }
        }
        else
        {
            // With no adjustments the early return is never tried. The defaults on 200×100 give
            // num3 ≈ 10.29 and num4 ≈ 120.56, a tip below the bottom edge.
            num = 1111f;
            num2 = 26041f;
            num3 = B.Width * Math.Abs(num / 21600f);
            num4 = B.Height * Math.Abs(num2 / 21600f);
        }
        // num7 is the angle of the bounds' diagonal against the vertical, for example
        // atan(200/100) ≈ 63.43°. It splits each quadrant into the part facing a side edge and the
        // part facing the top or bottom edge.
        float num7 = (float)(Math.Atan(B.Width / B.Height) * 180.0 / Math.PI);
        float num8 = 0f;
        // num8 is the tip's direction in degrees, going clockwise in screen coordinates from the
        // +X axis. Tracing the defaults on 200×100: 90 + atan((100 − 10.29) / (120.56 − 50)) ≈
        // 141.8°, which falls in the 90…153.4 sector.
        if (num > 0f && num2 > 0f)
        {
            if (num3 < B.Width / 2f && num4 > B.Height)
            {
                num8 = 90f + (float)(Math.Atan((B.Width / 2f - num3) / (num4 - B.Height / 2f)) * 180.0 / Math.PI);
            }
            else if (num3 > B.Width && num4 < B.Height / 2f)
            {
                num8 = 360f - (float)(Math.Atan((B.Height / 2f - num4) / (num3 - B.Width / 2f)) * 180.0 / Math.PI);
            }
            else
            {
                // This fallback measures the angle from the top-left corner rather than from the
                // centre.
                num8 = (float)(Math.Atan(num4 / num3) * 180.0 / Math.PI);
            }
        }
        else if (num < 0f && num2 > 0f)
        {
            if (num4 > B.Height / 2f)
            {
                num8 = 90f + (float)(Math.Atan((B.Width / 2f + num3) / (num4 - B.Height / 2f)) * 180.0 / Math.PI);
            }
            else
            {
                num8 = 180f + (float)(Math.Atan((B.Height / 2f - num4) / (num3 + B.Width / 2f)) * 180.0 / Math.PI);
            }
        }
        else if (num < 0f && num2 < 0f)
        {
            num8 = 180f + (float)(Math.Atan(((float)B.Height / 2f + num4) / (num3 + (float)B.Width / 2f)) * 180.0 / Math.PI);
        }
        else if (num3 > B.Width / 2f)
        {
            num8 = 360f - (float)(Math.Atan(((float)B.Height / 2f + num4) / (num3 - (float)B.Width / 2f)) * 180.0 / Math.PI);
        }
        else
        {
            num8 = 180f + (float)(Math.Atan(((float)B.Height / 2f + num4) / ((float)B.Width / 2f - num3)) * 180.0 / Math.PI);
        }
        // Wedge on the right edge, with its base at 58% and 83% of the height. The lines go
        // between the top-right and bottom-right arcs.
        if (num8 >= 0f && num8 <= 90f - num7)
        {
            RectangleF rect2 = new RectangleF(B.Location, new SizeF(num5, num5));
            pointFs[0] = new PointF(B.X + B.Width, B.Y + B.Height * 0.58f);
            pointFs[1] = new PointF(B.X + num3, B.Y + num4);
            pointFs[2] = new PointF(B.X + B.Width, B.Y + B.Height * 0.83f);
            val.AddArc(rect2, 180f, 90f);
            rect2.X = B.Right - num5;
            val.AddArc(rect2, 270f, 90f);
            val.AddLine(pointFs[0], pointFs[1]);
            val.AddLine(pointFs[1], pointFs[2]);
            rect2.Y = B.Bottom - num5;
            val.AddArc(rect2, 0f, 90f);
            rect2.X = B.Left;
            val.AddArc(rect2, 90f, 90f);
        }
        else if (num8 > 90f - num7 && num8 < 90f)
        {
            RectangleF rect3 = new RectangleF(B.Location, new SizeF(num5, num5));
            pointFs[0] = new PointF(B.X + B.Width * 0.83f, B.Y + B.Height);
            pointFs[1] = new PointF(B.X + num3, B.Y + num4);
            pointFs[2] = new PointF(B.X + B.Width * 0.58f, B.Y + B.Height);
            val.AddArc(rect3, 180f, 90f);
            rect3.X = B.Right - num5;
            val.AddArc(rect3, 270f, 90f);
            rect3.Y = B.Bottom - num5;
            val.AddArc(rect3, 0f, 90f);
            val.AddLine(pointFs[0], pointFs[1]);
            val.AddLine(pointFs[1], pointFs[2]);
            rect3.X = B.Left;
            val.AddArc(rect3, 90f, 90f);
        }
        else if (num8 >= 90f && num8 <= 90f + num7)
        {
            // For a negative X the whole body moves right by num3, so the tip sits on B's left
            // edge while the wedge base moves with the body.
            if (num < 0f)
            {
                float num13 = num3;
                RectangleF rect4 = new RectangleF(B.Location, new SizeF(num5, num5));
                pointFs[0] = new PointF(num13 + 0.42f * B.Width + B.X, B.Height + B.Y);
                pointFs[1] = new PointF(B.X, num4 + B.Y);
                pointFs[2] = new PointF(num13 + 0.17f * B.Width + B.X, B.Height + B.Y);
                rect4.X += num13;
                val.AddArc(rect4, 180f, 90f);
                rect4.X = B.Right - num5 + num13;
                val.AddArc(rect4, 270f, 90f);
                rect4.Y = B.Bottom - num5;
                val.AddArc(rect4, 0f, 90f);
                val.AddLine(pointFs[0], pointFs[1]);
                val.AddLine(pointFs[1], pointFs[2]);
                rect4.X = B.Left + num13;
                val.AddArc(rect4, 90f, 90f);
            }
            else
            {
                RectangleF rect5 = new RectangleF(B.Location, new SizeF(num5, num5));
                pointFs[0] = new PointF(0.42f * B.Width + B.X, B.Height + B.Y);
                pointFs[1] = new PointF(B.X + num3, num4 + B.Y);
                pointFs[2] = new PointF(0.17f * B.Width + B.X, B.Height + B.Y);
                val.AddArc(rect5, 180f, 90f);
                rect5.X = B.Right - num5;
                val.AddArc(rect5, 270f, 90f);
                rect5.Y = B.Bottom - num5;
                val.AddArc(rect5, 0f, 90f);
                val.AddLine(pointFs[0], pointFs[1]);
                val.AddLine(pointFs[1], pointFs[2]);
                rect5.X = B.Left;
                val.AddArc(rect5, 90f, 90f);
            }
        }
        else if (num8 > 90f + num7 && num8 < 180f)
        {
            RectangleF rect6 = new RectangleF(B.Location, new SizeF(num5, num5));
            float num13 = num3;
            pointFs[0] = new PointF(num13 + B.X, B.Height * 0.83f + B.Y);
            pointFs[1] = new PointF(B.X, num4 + B.Y);
            pointFs[2] = new PointF(num13 + B.X, B.Height * 0.58f + B.Y);
            rect6.X += num13;
            val.AddArc(rect6, 180f, 90f);
            rect6.X = B.Right - num5 + num13;
            val.AddArc(rect6, 270f, 90f);
            rect6.Y = B.Bottom - num5;
            val.AddArc(rect6, 0f, 90f);
            rect6.X = B.Left + num13;
            val.AddArc(rect6, 90f, 90f);
            val.AddLine(pointFs[0], pointFs[1]);
            val.AddLine(pointFs[1], pointFs[2]);
        }
        else if (num8 >= 180f && num8 <= 180f + (90f - num7))
        {
            // A negative Y also moves the body down by num4, which puts the tip at B's top-left
            // corner.
            if (num2 < 0f)
            {
                RectangleF rect7 = new RectangleF(B.Location, new SizeF(num5, num5));
                float num13 = num3;
                float num12 = num4;
                pointFs[0] = new PointF(num13 + B.X, B.Height * 0.42f + num12 + B.Y);
                pointFs[1] = new PointF(B.X, B.Y);
                pointFs[2] = new PointF(num13 + B.X, B.Height * 0.17f + num12 + B.Y);
                rect7.X += num13;
                rect7.Y += num12;
                val.AddArc(rect7, 180f, 90f);
                rect7.X = B.Right - num5 + num13;
                val.AddArc(rect7, 270f, 90f);
                rect7.Y = B.Bottom - num5 + num12;
                val.AddArc(rect7, 0f, 90f);
                rect7.X = B.Left + num13;
                val.AddArc(rect7, 90f, 90f);
                val.AddLine(pointFs[0], pointFs[1]);
                val.AddLine(pointFs[1], pointFs[2]);
            }
            else
            {
                RectangleF rect8 = new RectangleF(B.Location, new SizeF(num5, num5));
                float num13 = num3;
                pointFs[0] = new PointF(num13 + B.X, B.Height * 0.42f + B.Y);
                pointFs[1] = new PointF(B.X, num4 + B.Y);
                pointFs[2] = new PointF(num13 + B.X, B.Height * 0.17f + B.Y);
                rect8.X += num13;
                val.AddArc(rect8, 180f, 90f);
                rect8.X = B.Right - num5 + num13;
                val.AddArc(rect8, 270f, 90f);
                rect8.Y = B.Bottom - num5;
                val.AddArc(rect8, 0f, 90f);
                rect8.X = B.Left + num13;
                val.AddArc(rect8, 90f, 90f);
                val.AddLine(pointFs[0], pointFs[1]);
                val.AddLine(pointFs[1], pointFs[2]);
            }
        }
        else if (num8 >= 180f + (90f - num7) && num8 < 270f)
        {
            if (num < 0f)
            {
                RectangleF rect9 = new RectangleF(B.Location, new SizeF(num5, num5));
                float num13 = num3;
                float num12 = num4;
                pointFs[0] = new PointF(num13 + 0.17f * B.Width + B.X, num12 + B.Y);
                pointFs[1] = new PointF(B.X, B.Y);
                pointFs[2] = new PointF(num13 + 0.42f * B.Width + B.X, num12 + B.Y);
                rect9.X += num13;
                rect9.Y += num12;
                val.AddArc(rect9, 180f, 90f);
                val.AddLine(pointFs[0], pointFs[1]);
                val.AddLine(pointFs[1], pointFs[2]);
                rect9.X = B.Right - num5 + num13;
                val.AddArc(rect9, 270f, 90f);
                rect9.Y = B.Bottom - num5 + num12;
                val.AddArc(rect9, 0f, 90f);
                rect9.X = B.Left + num13;
                val.AddArc(rect9, 90f, 90f);
            }
            else
            {
                RectangleF rect10 = new RectangleF(B.Location, new SizeF(num5, num5));
                float num12 = num4;
                pointFs[0] = new PointF(B.Width * 0.17f + B.X, num12 + B.Y);
                pointFs[1] = new PointF(B.X + num3, B.Y);
                pointFs[2] = new PointF(0.42f * B.Width + B.X, num12 + B.Y);
                rect10.Y += num12;
                val.AddArc(rect10, 180f, 90f);
                val.AddLine(pointFs[0], pointFs[1]);
                val.AddLine(pointFs[1], pointFs[2]);
                rect10.X = B.Right - num5;
                val.AddArc(rect10, 270f, 90f);
                rect10.Y = B.Bottom - num5 + num12;
                val.AddArc(rect10, 0f, 90f);
                rect10.X = B.Left;
                val.AddArc(rect10, 90f, 90f);
            }
        }
        else if (num8 >= 270f && num8 <= 270f + num7)
        {
            if (num3 > (float)B.Width)
            {
                float num12 = num4;
                RectangleF rect11 = new RectangleF(B.Location, new SizeF(num5, num5));
                pointFs[0] = new PointF(0.58f * (float)B.Width + (float)B.X, num12 + (float)B.Y);
                pointFs[1] = new PointF((float)B.X + num3, (float)B.Y);
                pointFs[2] = new PointF(0.83f * (float)B.Width + (float)B.X, num12 + (float)B.Y);
                rect11.Y += num12;
                val.AddArc(rect11, 180f, 90f);
                val.AddLine(pointFs[0], pointFs[1]);
                val.AddLine(pointFs[1], pointFs[2]);
                rect11.X = B.Right - num5;
                val.AddArc(rect11, 270f, 90f);
                rect11.Y = B.Bottom - num5 + num12;
                val.AddArc(rect11, 0f, 90f);
                rect11.X = B.Left;
                val.AddArc(rect11, 90f, 90f);
            }
            else
            {
                float num12 = num4;
                RectangleF rect12 = new RectangleF(B.Location, new SizeF(num5, num5));
                pointFs[0] = new PointF(0.58f * (float)B.Width + (float)B.X, num12 + (float)B.Y);
                pointFs[1] = new PointF((float)B.X + num3, (float)B.Y);
                pointFs[2] = new PointF(0.83f * (float)B.Width + (float)B.X, num12 + (float)B.Y);
                rect12.Y += num12;
                val.AddArc(rect12, 180f, 90f);
                val.AddLine(pointFs[0], pointFs[1]);
                val.AddLine(pointFs[1], pointFs[2]);
                rect12.X = B.Right - num5;
                val.AddArc(rect12, 270f, 90f);
                rect12.Y = B.Bottom - num5 + num12;
                val.AddArc(rect12, 0f, 90f);
                rect12.X = B.Left;
                val.AddArc(rect12, 90f, 90f);
            }
        }
        else if (num8 >= 270f + num7 && num8 <= 360f)
        {
            if (num2 < 0f)
            {
                float num12 = num4;
                RectangleF rect13 = new RectangleF(B.Location, new SizeF(num5, num5));
                pointFs[0] = new PointF(B.Width + B.X, num12 + (float)B.Height * 0.17f + (float)B.Y);
                pointFs[1] = new PointF((float)B.X + num3, (float)B.Y);
                pointFs[2] = new PointF(B.Width + B.X, 0.42f * (float)B.Height + num12 + B.Y);
                rect13.Y += num12;
                val.AddArc(rect13, 180f, 90f);
                rect13.X = B.Right - num5;
                val.AddArc(rect13, 270f, 90f);
                val.AddLine(pointFs[0], pointFs[1]);
                val.AddLine(pointFs[1], pointFs[2]);
                rect13.Y = B.Bottom - num5 + num12;
                val.AddArc(rect13, 0f, 90f);
                rect13.X = B.Left;
                val.AddArc(rect13, 90f, 90f);
            }
            else
            {
                RectangleF rect14 = new RectangleF(B.Location, new SizeF(num5, num5));
                pointFs[0] = new PointF(B.Width + B.X, (float)B.Height * 0.17f + (float)B.Y);
                pointFs[1] = new PointF((float)B.X + num3, (float)B.Y + num4);
                pointFs[2] = new PointF(B.Width + B.X, 0.42f * (float)B.Height + (float)B.Y);
                val.AddArc(rect14, 180f, 90f);
                rect14.X = B.Right - num5;
                val.AddArc(rect14, 270f, 90f);
                val.AddLine(pointFs[0], pointFs[1]);
                val.AddLine(pointFs[1], pointFs[2]);
                rect14.Y = B.Bottom - num5;
                val.AddArc(rect14, 0f, 90f);
                rect14.X = B.Left;
                val.AddArc(rect14, 90f, 90f);
            }
        }
        // Closing joins the last arc back to the first one.
        val.CloseFigure();
        return val;
    }

    /// <summary>
    /// Starts a shape on Canvas3, then works out the same tip sector as `CreatePath` from
    /// `RenderContext` sizes. The sector decides whether the text box is moved right by offsetX,
    /// down by offsetY, or both, so it stays on the body.
    /// </summary>
    internal override void DrawLabel()
    {
        ShapeAdjustment fds;
        Canvas3.BeginShape();
        float adjustX = 1111f;
        float adjustY = 26041f;
        float offsetX = 0f;
        float offsetY = 0f;
        ArrayList arrayList = RenderContext.Geometry.Adjustments;
        if (arrayList.Count > 0)
        {
            IEnumerator enumerator = arrayList.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    fds = (ShapeAdjustment)enumerator.Current;
                    int num = fds.GetId();
                    if (num == 327)
                    {
                        adjustX = Convert.ToSingle(fds.GetValue());
                    }
                    else if (num == 328)
                    {
                        adjustY = Convert.ToSingle(fds.GetValue());
                    }
                }
            }
            finally
            {
                // `IEnumerator` need not implement `IDisposable`, so the enumerator is disposed
                // only when it does.
                if (enumerator is IDisposable disposable)
                {
                    disposable.Dispose();
                }
            }
            offsetX = Math.Abs(RenderContext.GetWidth() * (adjustX / 21600f));
            offsetY = Math.Abs(RenderContext.GetHeight() * (adjustY / 21600f));
        }
        else
        {
            adjustX = 1111f;
            adjustY = 26041f;
            offsetX = RenderContext.GetWidth() * Math.Abs(adjustX / 21600f);
            offsetY = RenderContext.GetHeight() * Math.Abs(adjustY / 21600f);
        }
        // Diagonal angle used for the sector limits, with the same meaning as num7 in
        // `CreatePath`.
        float num2 = (float)(Math.Atan(RenderContext.GetWidth() / RenderContext.GetHeight()) * 180.0 / Math.PI);
        float num3 = 0f;
        if (adjustX > 0f && adjustY > 0f)
        {
            if (offsetX < RenderContext.GetWidth() / 2f && offsetY > RenderContext.GetHeight())
            {
                num3 = 90f + (float)(Math.Atan((RenderContext.GetWidth() / 2f - offsetX) / (offsetY - RenderContext.GetHeight() / 2f)) * 180.0 / Math.PI);
            }
            else if (offsetX > RenderContext.GetWidth() && offsetY < RenderContext.GetHeight() / 2f)
            {
                num3 = 360f - (float)(Math.Atan((RenderContext.GetHeight() / 2f - offsetY) / (offsetX - RenderContext.GetWidth() / 2f)) * 180.0 / Math.PI);
            }
            else
            {
                num3 = (float)(Math.Atan(offsetY / offsetX) * 180.0 / Math.PI);
            }
        }
        else if (adjustX < 0f && adjustY > 0f)
        {
            if (offsetY > RenderContext.GetHeight() / 2f)
            {
                num3 = 90f + (float)(Math.Atan((RenderContext.GetWidth() / 2f + offsetX) / (offsetY - RenderContext.GetHeight() / 2f)) * 180.0 / Math.PI);
            }
            else
            {
                num3 = 180f + (float)(Math.Atan((RenderContext.GetHeight() / 2f - offsetY) / (offsetX + RenderContext.GetWidth() / 2f)) * 180.0 / Math.PI);
            }
        }
        else if (adjustX < 0f && adjustY < 0f)
        {
            num3 = 180f + (float)(Math.Atan((RenderContext.GetHeight() / 2f + offsetY) / (offsetX + RenderContext.GetWidth() / 2f)) * 180.0 / Math.PI);
        }
        else if (offsetX > RenderContext.GetWidth() / 2f)
        {
            num3 = 360f - (float)(Math.Atan((RenderContext.GetHeight() / 2f + offsetY) / (offsetX - RenderContext.GetWidth() / 2f)) * 180.0 / Math.PI);
        }
        else
        {
            num3 = 180f + (float)(Math.Atan((RenderContext.GetHeight() / 2f + offsetY) / (RenderContext.GetWidth() / 2f - offsetX)) * 180.0 / Math.PI);
        }
        // Every sector keeps the bounds' width and height, so it only chooses the origin. Sectors
        // where `CreatePath` moves the body shift the origin by the same offset.
        RectangleF transform = default(RectangleF);
        if (num3 >= 0f && num3 <= 90f - num2)
        {
            transform = RenderContext.GetBounds();
        }
        else if (num3 >= 90f - num2 && num3 < 90f)
        {
            transform = RenderContext.GetBounds();
        }
        else if (num3 >= 90f && num3 <= 90f + num2)
        {
            if (adjustX < 0f)
            {
                transform = new RectangleF(RenderContext.GetLeft() + offsetX, RenderContext.GetTop(), RenderContext.GetBounds().Width, RenderContext.GetBounds().Height);
            }
            else
            {
                transform = RenderContext.GetBounds();
            }
        }
        else if (num3 >= 90f + num2 && num3 < 180f)
        {
            transform = new RectangleF(RenderContext.GetLeft() + offsetX, RenderContext.GetTop(), RenderContext.GetBounds().Width, RenderContext.GetBounds().Height);
        }
        else if (num3 >= 180f && num3 <= 180f + (90f - num2))
        {
            if (adjustY < 0f)
            {
                transform = new RectangleF(RenderContext.GetLeft() + offsetX, RenderContext.GetTop() + offsetY, RenderContext.GetBounds().Width, RenderContext.GetBounds().Height);
            }
            else
            {
                transform = new RectangleF(RenderContext.GetLeft() + offsetX, RenderContext.GetTop(), RenderContext.GetBounds().Width, RenderContext.GetBounds().Height);
            }
        }
        else if (num3 >= 180f + (90f - num2) && num3 < 270f)
        {
            if (adjustX < 0f)
            {
                transform = new RectangleF(RenderContext.GetLeft() + offsetX, RenderContext.GetTop() + offsetY, RenderContext.GetBounds().Width, RenderContext.GetBounds().Height);
            }
            else
            {
                transform = new RectangleF(RenderContext.GetLeft(), RenderContext.GetTop() + offsetY, RenderContext.GetBounds().Width, RenderContext.GetBounds().Height);
            }
        }
        else if (num3 >= 270f && num3 <= 270f + num2)
        {
            transform = new RectangleF(RenderContext.GetLeft(), RenderContext.GetTop() + offsetY, RenderContext.GetBounds().Width, RenderContext.GetBounds().Height);
        }
        else if (num3 >= 270f + num2 && num3 <= 360f)
        {
            if (adjustY < 0f)
            {
                transform = new RectangleF(RenderContext.GetLeft(), RenderContext.GetTop() + offsetY, RenderContext.GetBounds().Width, RenderContext.GetBounds().Height);
            }
            else
            {
                transform = RenderContext.GetBounds();
            }
        }
        RectangleF rectangleF = transform;
        // Shrinks by half the line weight on each side when a line is drawn; for example, weight 2
        // pulls each edge in by 1.
        if (!RenderContext.GetLine().IsNoLine())
        {
            rectangleF.Inflate((0f - RenderContext.GetLine().GetWeight()) / 2f, (0f - RenderContext.GetLine().GetWeight()) / 2f);
        }
        // num15 is a margin computed from the font size. It moves X for Upward and Vertical270
        // text, and cuts the width for Horizontal and Vertical text, only when the matching margin
        // type is 0.
        float num15 = CanvasPainter.DivideByFour(RenderContext.GetFont().Size);
        if (RenderContext.GetTextDirection() == AutoFitMode.Upward || RenderContext.GetTextDirection() == AutoFitMode.Vertical270)
        {
            if ((int)RenderContext.GetTextBody().GetLeftMarginType() == 0)
            {
                rectangleF.X += num15;
            }
        }
        else if (RenderContext.GetTextDirection() == AutoFitMode.Horizontal || RenderContext.GetTextDirection() == AutoFitMode.Vertical)
        {
            if ((int)RenderContext.GetTextBody().GetRightMarginType() == 0)
            {
                rectangleF.Width -= num15;
            }
        }
        // Drawing is skipped when the text equals this pooled string, after BeginShape has already
        // run.
        if (RenderContext.GetText().Equals(StringPool.Lookup(-187721542)))
        {
            return;
        }
        CanvasPainter.DrawLabel(Canvas3, RenderContext, rectangleF, RenderContext.GetText(), RenderContext.GetTextFormat(), RenderContext.GetFont(), RenderContext.GetFontColor(), RenderContext.GetTextDirection(), RenderContext.GetTextAnchor());
    }
}
