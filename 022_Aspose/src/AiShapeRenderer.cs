using System;
using System.Collections.Generic;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Core.Blending;

/// <summary>
/// Draws lines and Bezier curves into imageData, clipped to the rectangle given at construction.
/// Every plotted point takes an alpha byte where 0 means full pen colour, 255 means nothing is
/// drawn, and values in between are blended.
/// </summary>
internal sealed class AiShapeRenderer
{
    int width;
    int height;
    IPixelAccessor imageData;
    ICombiner dataBitBmp;
    IEffectSettings pen;
    float y;
    float x;
    /// <summary>
    /// Index of the next entry in patternDash. It is kept across calls, so a dash pattern continues
    /// from one line or curve into the next.
    /// </summary>
    uint draw = 0;
    /// <summary>
    /// One entry per plotted point: true draws the point, false skips it. When null, every point is
    /// drawn.
    /// </summary>
    bool[] patternDash;

    BlendModeBase blendHelper;

    #region constructors
    /// <summary>
    /// The pen must be assigned before SetDashPattern runs, because dash lengths are scaled by the
    /// pen scalar.
    /// </summary>
    public AiShapeRenderer(RectangleF imgSettings, IPixelAccessor destSurface, ICombiner bits, IEffectSettings p,
        BlendMode blendMode, double[] patternDash = null)
    {
        this.width = (int)imgSettings.Width;
        this.height = (int)imgSettings.Height;
        this.x = imgSettings.Left;
        this.y = imgSettings.Top;
        this.imageData = destSurface;
        this.dataBitBmp = bits;
        this.pen = p;
        blendHelper = BlendModeRegistry.GetBlendOperation(BlendMode.Normal);
        this.SetDashPattern(patternDash);
    }
    #endregion

    #region image manipulation method

    /// <summary>
    /// Sets image pixel from the source data.
    /// </summary>
    /// <param name="dx">Pixel coordinate by axe x.</param>
    /// <param name="dy">Pixel coordinate by axe y.</param>
    /// <param name="i">Alpha.</param>
    public void BlendPixel(int dx, int dy, byte i)
    {
        // The colour comes from the dataBitBmp combiner at the same pixel, not from the pen, and
        // the dash pattern is not consulted.
        this.SetPixel(dx, dy, this.dataBitBmp.Combine(dx, dy), i);
    }

    #endregion

    #region Drawing Lines Methods
    /// <summary>
    /// Sets pattern of lines.
    /// </summary>
    /// <param name="pattern">Array of double specifies pattern of lines.</param>
    private void SetDashPattern(double[] pattern)
    {
        // With no pattern, patternDash stays null and NextDashState reports every point as drawn.
        if (pattern == null)
        {
            return;
        }
        // Entries alternate between drawn and skipped, starting with drawn.
        bool flag = true;
        var list = new List<bool>();
        for (int i = 0; i < pattern.Length; i++)
        {
            // Each length is multiplied by the pen scalar and rounded. For example, {3, 2} with
            // scalar 2 gives 6 drawn points then 4 skipped, 10 entries in all. An entry that
            // rounds to 0 adds nothing but still flips the state.
            for (int j = 0; j < Math.Round(pattern[i] * this.pen.GetScalar()); j++)
            {
                list.Add(flag);
            }
            flag = !flag;
        }
        this.patternDash = list.Count > 0 ? list.ToArray() : null;
    }

    private bool NextDashState()
    {
        if (this.patternDash == null)
        {
            return true;
        }
        // Returns the current entry, then advances the index and wraps it to 0 at the end of the
        // array.
        bool result = this.patternDash[this.draw];
        this.draw++;
        if (draw >= this.patternDash.Length)
        {
            this.draw = 0;
        }
        return result;
    }
    /// <summary>
    /// Drawing dot of line.
    /// </summary>
    /// <param name="dx">Coordinate of dot by x axe.</param>
    /// <param name="dy">Coordinate of dot by y axe.</param>
    /// <param name="i">Alpha value.</param>
    private void PlotPoint(int dx, int dy, byte i)
    {
        // The dash state advances on every call, even when the pen flag later stops the point from
        // being drawn.
        if (!this.NextDashState())
        {
            return;
        }
        if (this.pen.GetFlag())
        {
            // A pen scalar within 0.5 of 1 draws a single pixel. Any other scalar stamps the brush
            // mask around the point.
            if (Math.Abs(this.pen.GetScalar() - 1) < 0.5)
            {
                this.SetPixel(dx, dy, this.pen.GetCombiner().Combine(dx, dy), i);
            }
            else
            {
                this.DrawBrushDot(dx, dy, i);
            }
        }
    }

    /// <summary>
    /// Sets image pixel with Alpha value.
    /// </summary>
    /// <param name="dx">Pixel coordinate by axe x.</param>
    /// <param name="dy">Pixel coordinate by axe y.</param>
    /// <param name="colorVal">Pixel color value.</param>
    /// <param name="i">Alpha.</param>
    private void SetPixel(int dx, int dy, int colorVal, byte i)
    {
        // Alpha 255 is full transparency, so nothing is written.
        if (i == 255)
            return;

        // Bounds are relative to the rectangle's top-left corner, not to 0,0.
        if (dx - this.x < 0f || dy - this.y < 0f || dx - this.x >= this.width || dy - this.y >= this.height)
            return; // out of image

        int mergedColor = colorVal;
        int initialColor = this.imageData.GetPixel(dx, dy);

        // Alpha 0 overwrites the pixel with no blending.
        if (i == 0)
        {
            this.imageData.WritePixel(dx, dy, mergedColor);
            return;
        }

        // The blend weight is the inverse of the alpha, so a smaller i gives more pen colour.
        int newColor = this.blendHelper.hcm(initialColor, mergedColor, (byte)(255 - i));
        this.imageData.WritePixel(dx, dy, newColor);
    }

    /// <summary>
    /// Simple line algorithm.
    /// </summary>
    /// <param name="x0">Start point by x.</param>
    /// <param name="y0">Start point by y.</param>
    /// <param name="x1">End point by x.</param>
    /// <param name="y1">End point by y.</param>
    public void DrawAntialiasedLine(int x0, int y0, int x1, int y1)
    {
        // This is the anti-aliased Bresenham walk. err tracks the signed distance from the ideal
        // line, and ed is the line length used to scale it to 0..255.
        int dx = Math.Abs(x1 - x0), sx = x0 < x1 ? 1 : -1;
        int dy = Math.Abs(y1 - y0), sy = y0 < y1 ? 1 : -1;
        int err = dx - dy;
        // For a zero-length line ed is set to 1 to avoid dividing by zero. The single point is
        // plotted and the first step check then breaks out.
        double ed = dx + dy == 0 ? 1 : Math.Sqrt((float)dx * dx + (float)dy * dy);
        int e2;

        for (; ; )
        {
            // Example: for 0,0 to 3,0, dx=3, dy=0, ed=3 and err=3, so the first alpha is
            // 255*|3-3+0|/3 = 0, which is a full pixel.
            this.PlotPoint(x0, y0, (byte)(255 * Math.Abs(err - dx + dy) / ed));
            e2 = err;
            // Keeps the column from before the x step, so the side pixel of a y step sits next to
            // the pixel just plotted.
            int x2 = x0;
            if (2 * e2 >= -dx)
            {
                // The end checks sit inside the step branches, so the final pixel is plotted
                // before the loop exits.
                if (x0 == x1) break;
                if (e2 + dy < ed)
                    this.PlotPoint(x0, y0 + sy, (byte)(255 * (e2 + dy) / ed));
                err -= dy; x0 += sx;
            }
            if (2 * e2 <= dy)
            {
                if (y0 == y1) break;
                if (dx - e2 < ed)
                    this.PlotPoint(x2 + sx, y0, (byte)(255 * (dx - e2) / ed));
                err += dx; y0 += sy;
            }
        }
    }

    /// <summary>
    /// Drawing antialiased quadratic Bezier curve.
    /// </summary>
    /// <param name="x0">Start point by x.</param>
    /// <param name="y0">Start point by y.</param>
    /// <param name="x1">Control point by x.</param>
    /// <param name="y1">Control point by y.</param>
    /// <param name="x2">End point by x.</param>
    /// <param name="y2">End point by y.</param>
    public void DrawQuadraticCurve(int x0, int y0, int x1, int y1, int x2, int y2)
    {
        /* plot a limited quadratic Bezier segment */
        int sx = x2 - x1, sy = y2 - y1;
        // The products are formed in long so large coordinate spans do not overflow int.
        long xx = x0 - x1, yy = y0 - y1, xy;
        double dx, dy, err, ed, cur = xx * sy - yy * sx;
        // If the end is farther from the control point than the start, the ends are swapped so the
        // walk starts on the shorter part. cur changes sign because the direction is reversed.
        if ((long)sx * sx + (long)sy * sy > xx * xx + yy * yy)
        {
            /* begin with shorter part */
            x2 = x0; x0 = sx + x1; y2 = y0; y0 = sy + y1;
            cur = -cur;
        }
        // When cur is near 0 the three points are collinear, so everything is drawn as a stroked
        // line.
        if (Math.Abs(cur) > 0.5)
        {
            /* no straight line */
            xx += sx; sx = x0 < x2 ? 1 : -1; xx *= sx;
            yy += sy; sy = y0 < y2 ? 1 : -1; yy *= sy;
            xy = 2L * xx * yy; xx *= xx; yy *= yy;
            if (cur * sx * sy < 0)
            {
                /* negated curvature? */
                xx = -xx;
                yy = -yy;
                xy = -xy;
                cur = -cur;
            }
            /* differential steppings of bezier curve */
            dx = 4.0 * sy * (x1 - x0) * cur + xx - xy;
            dy = 4.0 * sx * (y0 - y1) * cur + yy - xy;
            xx += xx; yy += yy;
            /* error of 1.step */
            err = dx + dy + xy;
            // The loop runs while dy < dx. Once the gradient turns, what is left is drawn as a
            // straight stroked line to x2,y2.
            do
            {
                /* compute error at current pixel */
                cur = Math.Min(dx + xy, -xy - dy);
                ed = Math.Max(dx + xy, -xy - dy);
                /* intensity * 255 */
                ed = 255 / (ed + 2 * ed * cur * cur / (4 * ed * ed + cur * cur));
                this.PlotPoint(x0, y0, (byte)(ed * Math.Abs(err - dx - dy - xy)));
                if (x0 == x2 && y0 == y2) return; /* last pixel -> curve finished */
                // The control point is no longer needed here, so x1 holds the column from before
                // the x step for the y-step side pixel.
                x1 = x0;
                cur = dx - err;
                /* save value for test of y step */
                bool yStep = 2 * err + dy < 0;
                if (2 * err + dx > 0)
                {
                    /* x step */
                    if (err - dy < ed)
                    {
                        this.PlotPoint(x0, y0 + sy, (byte)(ed * Math.Abs(err - dy)));
                    }
                    x0 += sx; dx -= xy; err += dy += yy;
                }
                if (yStep)
                {
                    /* y step */
                    if (cur < ed)
                    {
                        this.PlotPoint(x1 + sx, y0, (byte)(ed * Math.Abs(cur)));
                    }
                    y0 += sy; dy -= xy; err += dx += xx;
                }
            } while (dy < dx);
        }
        /* plot remaining part to end */
        this.DrawStrokedLine(x0, y0, x2, y2, (float)this.pen.GetScalar());
    }

    /// <summary>
    /// Drawing thick cubic Bezier curve, sub-divided at its extrema.
    /// </summary>
    /// <param name="x0">Start point by x.</param>
    /// <param name="y0">Start point by y.</param>
    /// <param name="x1">First control point by x.</param>
    /// <param name="y1">First control point by y.</param>
    /// <param name="x2">Second control point by x.</param>
    /// <param name="y2">Second control point by y.</param>
    /// <param name="x3">End point by x.</param>
    /// <param name="y3">End point by y.</param>
    private void DrawThickCubic(int x0, int y0, int x1, int y1, int x2, int y2, int x3, int y3)
    {
        // Uses the parameter range [-1, 1]. The curve is split at every t where dx/dt or dy/dt is
        // zero, so each piece is monotonic in x and y.
        float t1, t2;
        int count = 0;
        float[] roots;
        // xa..xd and ya..yd are the cubic's coefficients scaled by 8, as used in the piece
        // formulas below.
        int xc = x0 + x1 - x2 - x3;
        int xa = xc - 4 * (x1 - x2);
        int xb = x0 - x1 - x2 + x3;
        int xd = xb + 4 * (x1 + x2);
        int yc = y0 + y1 - y2 - y3;
        int ya = yc - 4 * (y1 - y2);
        int yb = y0 - y1 - y2 + y3;
        int yd = yb + 4 * (y1 + y2);
        float fx0 = x0;
        float fy0 = y0;
        t1 = xb * xb - xa * xc;
        // Up to two roots for x and two for y, plus room for the closing value 1.
        roots = new float[5];
        if (xa == 0)
        {
            // When xa is 0 the derivative is linear. The test guarantees xb is non-zero and the
            // root lies inside (-1, 1).
            if (Math.Abs(xc) < 2 * Math.Abs(xb))
            {
                roots[count++] = xc / (2f * xb);
            }
        }
        else if (t1 > 0)
        {
            t2 = (float)Math.Sqrt(t1);
            /* root1 is against P4/P6 */
            t1 = (xb - t2) / xa;
            if (Math.Abs(t1) < 1)
            {
                roots[count++] = t1;
            }
            /* root2 is against P0/P2 */
            t1 = (xb + t2) / xa;
            if (Math.Abs(t1) < 1)
            {
                roots[count++] = t1;
            }
        }
        t1 = yb * yb - ya * yc;
        if (ya == 0)
        {
            if (Math.Abs(yc) < 2 * Math.Abs(yb))
            {
                roots[count++] = yc / (2f * yb);
            }
        }
        else if (t1 > 0)
        {
            t2 = (float)Math.Sqrt(t1);
            /* root1 is against P4/P6 */
            t1 = (yb - t2) / ya;
            if (Math.Abs(t1) < 1)
            {
                roots[count++] = t1;
            }
            /* root2 is against P0/P2 */
            t1 = (yb + t2) / ya;
            if (Math.Abs(t1) < 1)
            {
                roots[count++] = t1;
            }
        }
        /* bubble sort of 4 points */
        for (int i = 1; i < count; i++)
        {
            // After a swap, i is reset to 0 so the scan starts again from the first pair.
            if ((t1 = roots[i - 1]) > roots[i])
            {
                roots[i - 1] = roots[i];
                roots[i] = t1;
                i = 0;
            }
        }
        t1 = -1;
        // The split points run from -1 to 1, so count roots give count+1 pieces.
        roots[count] = 1;
        /* apply sub-division */
        for (int i = 0; i <= count; i++)
        {
            t2 = roots[i];
            // These are the control-point offsets of the piece between t1 and t2, relative to the
            // float start fx0,fy0.
            float fx1 = (t1 * (t1 * xb - 2 * xc) - t2 * (t1 * (t1 * xa - 2 * xb) + xc) + xd) / 8f - fx0;
            float fy1 = (t1 * (t1 * yb - 2 * yc) - t2 * (t1 * (t1 * ya - 2 * yb) + yc) + yd) / 8f - fy0;
            float fx2 = (t2 * (t2 * xb - 2 * xc) - t1 * (t2 * (t2 * xa - 2 * xb) + xc) + xd) / 8f - fx0;
            float fy2 = (t2 * (t2 * yb - 2 * yc) - t1 * (t2 * (t2 * ya - 2 * yb) + yc) + yd) / 8f - fy0;
            float fx3;
            // fx0 becomes the float width of the piece (previous end minus new end), and fx3 is
            // its float end.
            fx0 -= fx3 = (t2 * (t2 * (3 * xb - t2 * xa) - 3 * xc) + xd) / 8f;
            float fy3;
            fy0 -= fy3 = (t2 * (t2 * (3 * yb - t2 * ya) - 3 * yc) + yd) / 8f;
            x3 = (int)(fx3 + 0.5);
            y3 = (int)(fy3 + 0.5);
            // The control offsets are scaled by how far the rounded ends are from the float ends.
            // Widths of 0.5 or less are left unscaled to avoid dividing by a tiny value.
            if (Math.Abs(fx0) > 0.5)
            {
                fx1 *= fx0 = (x0 - x3) / fx0;
                fx2 *= fx0;
            }
            if (Math.Abs(fy0) > 0.5)
            {
                fy1 *= fy0 = (y0 - y3) / fy0;
                fy2 *= fy0;
            }
            // A piece whose rounded ends meet would draw nothing and is skipped.
            if (x0 != x3 || y0 != y3)
            {
                this.DrawThickCubicSegment(x0, y0, x0 + fx1, y0 + fy1, x0 + fx2, y0 + fy2, x3, y3);
            }
            x0 = x3;
            y0 = y3;
            fx0 = fx3;
            fy0 = fy3;
            t1 = t2;
        }
    }

    /// <summary>
    /// Drawing thick line with the brush.
    /// </summary>
    /// <param name="x0">Start point by x.</param>
    /// <param name="y0">Start point by y.</param>
    /// <param name="x1">End point by x.</param>
    /// <param name="y1">End point by y.</param>
    private void DrawThickLine(double x0, double y0, double x1, double y1)
    {
        // This is a plain Bresenham walk. Every point gets alpha 0 and takes its thickness from
        // the brush dot.
        double dx = Math.Abs(x1 - x0), sx = x0 < x1 ? 1 : -1;
        double dy = -Math.Abs(y1 - y0), sy = y0 < y1 ? 1 : -1;
        double err = dx + dy, e2;
        for (; ; )
        {
            this.PlotPoint((int)Math.Round(x0), (int)Math.Round(y0), 0);
            // The walk stops when within half a pixel of the end, since the coordinates are
            // doubles.
            if (Math.Abs(x0 - x1) < 0.5 && Math.Abs(y0 - y1) < 0.5) return;
            e2 = 2 * err;
            if (e2 >= dy) { err += dy; x0 += sx; }
            if (e2 <= dx) { err += dx; y0 += sy; }
        }
    }

    /// <summary>
    /// Drawing wide line as two cubic curves around the centre point.
    /// </summary>
    /// <param name="x">Centre point by x.</param>
    /// <param name="y">Centre point by y.</param>
    /// <param name="length">Extent along the direction.</param>
    /// <param name="width">Extent across the direction.</param>
    /// <param name="dirX">Direction by x.</param>
    /// <param name="dirY">Direction by y.</param>
    public void DrawWideLine(double x, double y, double length, double width, double dirX, double dirY)
    {
        // The direction must be non-zero, because its length is the divisor.
        double norm = Math.Sqrt(dirX * dirX + dirY * dirY);
        double[] dir = new double[] { dirX / norm, dirY / norm };
        double[] along = new double[] { dir[0] * length, dir[1] * length };
        // across is the direction turned by 90 degrees and scaled by width.
        double[] across = new double[] { dir[1] * width, -dir[0] * width };
        double[] start = new double[] { x + across[0], y + across[1] };
        double[] end = new double[] { x - across[0], y - across[1] };
        double[] sum = new double[] { along[0] + across[0], along[1] + across[1] };
        double[] diff = new double[] { along[0] - across[0], along[1] - across[1] };
        // Example: centre 10,10, direction 1,0, length 4, width 2 give start 10,8, end 10,12, p1
        // 14,8, p2 14,12, p3 6,12 and p4 6,8. The two curves form a closed outline.
        double[] p1 = new double[] { x + sum[0], y + sum[1] };
        double[] p2 = new double[] { x + diff[0], y + diff[1] };
        double[] p3 = new double[] { x - sum[0], y - sum[1] };
        double[] p4 = new double[] { x - diff[0], y - diff[1] };
        // All points are truncated to int before drawing.
        this.DrawCurve((int)start[0], (int)start[1], (int)p1[0], (int)p1[1], (int)p2[0], (int)p2[1], (int)end[0], (int)end[1]);
        this.DrawCurve((int)end[0], (int)end[1], (int)p3[0], (int)p3[1], (int)p4[0], (int)p4[1], (int)start[0], (int)start[1]);
    }

    /// <summary>
    /// Drawing thick quadratic Bezier segment with the brush.
    /// </summary>
    /// <param name="x0">Start point by x.</param>
    /// <param name="y0">Start point by y.</param>
    /// <param name="x1">Control point by x.</param>
    /// <param name="y1">Control point by y.</param>
    /// <param name="x2">End point by x.</param>
    /// <param name="y2">End point by y.</param>
    private void DrawThickQuadraticSegment(double x0, double y0, double x1, double y1, double x2, double y2)
    {
        double sx = x2 - x1, sy = y2 - y1;
        double xx = x0 - x1, yy = y0 - y1;
        double cur = xx * sy - yy * sx;
        // Same shorter-part swap as DrawQuadraticCurve, with every pixel drawn at full coverage.
        if (sx * sx + sy * sy > xx * xx + yy * yy)
        {
            /* begin with shorter part */
            x2 = x0; x0 = sx + x1; y2 = y0; y0 = sy + y1;
            cur = -cur;
        }
        if (Math.Abs(cur) > 0.5)
        {
            /* no straight line */
            xx += sx; xx *= sx = x0 < x2 ? 1 : -1;
            yy += sy; yy *= sy = y0 < y2 ? 1 : -1;
            double xy = 2 * xx * yy;
            xx *= xx; yy *= yy;
            if (cur * sx * sy < 0)
            {
                /* negated curvature? */
                xx = -xx;
                yy = -yy;
                xy = -xy;
                cur = -cur;
            }
            double dx = 4 * sy * cur * (x1 - x0) + xx - xy;
            double dy = 4 * sx * cur * (y0 - y1) + yy - xy;
            xx += xx; yy += yy;
            double err = dx + dy + xy;
            do
            {
                this.PlotPoint((int)Math.Round(x0), (int)Math.Round(y0), 0);
                if (Math.Abs(x0 - x2) < 0.5 && Math.Abs(y0 - y2) < 0.5) return;
                // The walk stops once dy >= 0 or dx <= 0. The rest is drawn as a thick straight
                // line.
                bool yStep = 2 * err < dx;
                if (2 * err > dy) { x0 += sx; dx -= xy; err += dy += yy; }
                if (yStep) { y0 += sy; dy -= xy; err += dx += xx; }
            } while (dy < 0 && dx > 0);
        }
        /* plot remaining part to end */
        this.DrawThickLine(x0, y0, x2, y2);
    }

    /// <summary>
    /// Drawing thick cubic Bezier segment with the brush.
    /// </summary>
    /// <param name="x0">Start point by x.</param>
    /// <param name="y0">Start point by y.</param>
    /// <param name="x1">First control point by x.</param>
    /// <param name="y1">First control point by y.</param>
    /// <param name="x2">Second control point by x.</param>
    /// <param name="y2">Second control point by y.</param>
    /// <param name="x3">End point by x.</param>
    /// <param name="y3">End point by y.</param>
    private void DrawThickCubicSegment(double x0, double y0, double x1, double y1, double x2, double y2, double x3, double y3)
    {
        double ab, ac, bc, ex, ip, xy, cb, dx, dy, xx, yy, fx, fy, step;
        bool leave;
        double end;
        // passes = 1 gives two rounds: one from the start, then one with the ends swapped.
        // DrawThickLine joins what is left between them.
        double passes = 1;
        double stepX = x0 < x3 ? 1 : -1;
        double stepY = y0 < y3 ? 1 : -1;
        double xc = -Math.Abs(x0 + x1 - x2 - x3);
        double xa = xc - 4 * stepX * (x1 - x2);
        double xb = stepX * (x0 - x1 - x2 + x3);
        double yc = -Math.Abs(y0 + y1 - y2 - y3);
        double ya = yc - 4 * stepY * (y1 - y2);
        double yb = stepY * (y0 - y1 - y2 + y3);
        // With xa and ya near 0 the cubic term vanishes. The quadratic control point is (3*x1 -
        // x0) >> 1, so x0=0 and x1=3 give 9 >> 1 = 4.
        if (Math.Abs(xa) < 0.5 && Math.Abs(ya) < 0.5)
        {
            /* degenerates to a quadratic segment */
            this.DrawThickQuadraticSegment(x0, y0, (int)(3 * x1 - x0) >> 1, (int)(3 * y1 - y0) >> 1, x3, y3);
            return;
        }
        // From here x1 and x2 hold the squared control-to-end distance plus 1 at each end. They
        // set the number of sub-steps.
        x1 = (x1 - x0) * (x1 - x0) + (y1 - y0) * (y1 - y0) + 1;
        x2 = (x2 - x3) * (x2 - x3) + (y2 - y3) * (y2 - y3) + 1;
        do
        {
            ab = xa * yb - xb * ya;
            ac = xa * yc - xc * ya;
            bc = xb * yc - xc * yb;
            ex = ab * (ab + ac - 3 * bc) + ac * ac;
            /* subdivide curve if denominator is too small */
            ip = ex > 0 ? 1 : (int)Math.Sqrt(1 + 1024 / x1);
            // ip is the number of sub-steps per pixel: 1 when ex > 0, otherwise sqrt(1 + 1024/x1).
            // For example, x1 = 1 gives 32.
            ab *= ip;
            ac *= ip;
            bc *= ip;
            ex *= ip * ip;
            xy = 9 * (ab + ac + bc) / 8;
            cb = 8 * (xa - ya);
            dx = 27 * (8 * ab * (yb * yb - ya * yc) + ex * (ya + 2 * yb + yc)) / 64 - ya * ya * (xy - ya);
            dy = 27 * (8 * ab * (xb * xb - xa * xc) - ex * (xa + 2 * xb + xc)) / 64 - xa * xa * (xy + xa);
            xx = 3 * (3 * ab * (3 * yb * yb - ya * ya - 2 * ya * yc) - ya * (3 * ac * (ya + yb) + ya * cb)) / 4;
            yy = 3 * (3 * ab * (3 * xb * xb - xa * xa - 2 * xa * xc) - xa * (3 * ac * (xa + xb) + xa * cb)) / 4;
            xy = xa * ya * (6 * ab + 6 * ac - 3 * bc + cb);
            ac = ya * ya;
            cb = xa * xa;
            xy = 3 * (xy + 9 * ip * (cb * yb * yc - xb * xc * ac) - 18 * xb * yb * ab) / 8;
            if (ex < 0)
            {
                /* negated curvature */
                dx = -dx;
                dy = -dy;
                xx = -xx;
                yy = -yy;
                xy = -xy;
                ac = -ac;
                cb = -cb;
            }
            ab = 6 * ya * ac;
            ac = -6 * xa * ac;
            bc = 6 * ya * cb;
            cb = -6 * xa * cb;
            dx += xy;
            ex = dx + dy;
            dy += xy;
            leave = false;
            end = 0;
            fx = fy = ip;
            // The walk stops as soon as either coordinate reaches the end, so the other half or
            // the final line covers the rest.
            while (Math.Abs(x0 - x3) > 0.5 && Math.Abs(y0 - y3) > 0.5)
            {
                this.PlotPoint((int)Math.Round(x0), (int)Math.Round(y0), 0);
                do
                {
                    /* sub-divide at gradient sign changes */
                    if (Math.Abs(end) < 0.5)
                    {
                        // Before the turn (end 0) the walk leaves when the gradient passes xy.
                        // After it (end 1) it leaves when the gradient changes sign.
                        if (dx > xy || dy < xy)
                        {
                            leave = true;
                            break;
                        }
                    }
                    if (Math.Abs(end - 1) < 0.5)
                    {
                        if (dx > 0 || dy < 0)
                        {
                            leave = true;
                            break;
                        }
                    }
                    step = 2 * ex - dy;
                    if (2 * ex >= dx)
                    {
                        /* x sub-step */
                        fx--;
                        ex += dx = dx + xx;
                        dy += xy = xy + ac;
                        yy += bc;
                        xx += ab;
                    }
                    else if (step > 0)
                    {
                        leave = true;
                        break;
                    }
                    if (step <= 0)
                    {
                        /* y sub-step */
                        fy--;
                        ex += dy = dy + yy;
                        dx += xy = xy + bc;
                        xx += ac;
                        yy += cb;
                    }
                } while (fx > 0 && fy > 0);
                if (leave)
                {
                    break;
                }
                // A whole pixel step is taken once half or more of the ip sub-steps on that axis
                // are used up.
                if (2 * fx <= ip)
                {
                    /* x step */
                    x0 += stepX;
                    fx += ip;
                }
                if (2 * fy <= ip)
                {
                    /* y step */
                    y0 += stepY;
                    fy += ip;
                }
                if (Math.Abs(end) < 0.5 && dx < 0 && dy > 0)
                {
                    end = 1;
                }
            }
            /* swap ends and draw the other half */
            xx = x0;
            // The ends and step directions are swapped so the second round walks in from the far
            // end.
            x0 = x3;
            x3 = xx;
            stepX = -stepX;
            xb = -xb;
            yy = y0;
            y0 = y3;
            y3 = yy;
            stepY = -stepY;
            yb = -yb;
            // The second round uses the squared distance measured at the far end.
            x1 = x2;
        } while (passes-- > 0);
        /* plot remaining part to end */
        this.DrawThickLine(x0, y0, x3, y3);
    }

    /// <summary>
    /// Drawing antialiased line using Brezenhem algorith with antialiasing.
    /// </summary>
    /// <param name="x0">Start point by x.</param>
    /// <param name="y0">Start point by y.</param>
    /// <param name="x1">End point by x.</param>
    /// <param name="y1">Y End point by y.</param>
    /// <param name="wd">Current line thickness.</param>
    public void DrawStrokedLine(float x0, float y0, float x1, float y1, float wd)
    {
        /* plot an antialiased line of width wd */
        float dx = Math.Abs(x1 - x0), sx = x0 < x1 ? 1 : -1;
        float dy = Math.Abs(y1 - y0), sy = y0 < y1 ? 1 : -1;
        float err = (float)Math.Sqrt(dx * dx + dy * dy);
        float e2;
        // Widths of 1 or less, and lines shorter than half a pixel, use the one-pixel anti-aliased
        // line.
        if (wd <= 1 || Math.Abs(err) < 0.5)
            this.DrawAntialiasedLine((int)x0, (int)y0, (int)x1, (int)y1);
        /* looks ok if line is not too small */
        else
        {
            /* for short lines and antialiased lines */
            dx *= 255 / err; dy *= 255 / err;
            // dx and dy are scaled to 255 per unit of length, and the width to 255 per extra
            // pixel. For example, dx=3, dy=4 and wd=3 become 153, 204 and 510.
            wd = 255 * (wd - 1);
            /* scale values */
            if (dx < dy)
            {
                /* steep line -> dominant X Step */
                x1 = (int)Math.Round((err + wd / 2) / dy);
                /* start offset */
                e2 = x1 * dy - wd / 2;
                // From here x1 is the column cursor, and only y1 marks the end of this branch.
                x0 -= x1 * sx;
                do
                {
                    x1 = x0;
                    this.PlotPoint((int)x1, (int)y0, (byte)e2);
                    /* aliasing pre-pixel */
                    err = dy - e2 - wd;
                    // Fully covered pixels are pushed across the stroke until the leftover error
                    // would reach 255.
                    while (err + dy < 255)
                    {
                        /* oush out F(w) */
                        x1 += sx;
                        this.PlotPoint((int)x1, (int)y0, 0);
                        err += dy;
                    }
                    this.PlotPoint((int)(x1 + sx), (int)y0, (byte)err);
                    /* aliasing post-pixel */
                    if (Math.Abs(y0 - y1) < 0.5) break;
                    /* last pixel */
                    e2 += dx;
                    /* keep track of error */
                    if (e2 > 255) { e2 -= dy; x0 += sx; }
                    /* y step */
                    y0 += sy;
                } while (true);
            }
            else
            {
                /* Brensenhem line algorith with antialiasing */
                /* flat line -> dominant Y Step */
                y1 = (int)Math.Round((err + wd / 2) / dx);
                /* start offset */
                e2 = y1 * dx - wd / 2;
                // From here y1 is the row cursor, and only x1 marks the end of this branch.
                y0 -= y1 * sy;
                do
                {
                    /* Brensenhem line algorithm with antialiasing path */
                    y1 = y0;
                    this.PlotPoint((int)x0, (int)y1, (byte)e2);
                    /* aliasing pre-pixel */
                    err = dx - e2 - wd;
                    while (err + dx < 255)
                    {
                        /* oush out F(w) */
                        y1 += sy;
                        this.PlotPoint((int)x0, (int)y1, 0);
                        err += dx;
                    }
                    this.PlotPoint((int)x0, (int)(y1 + sy), (byte)err);
                    /* aliasing post-pixel */
                    if (Math.Abs(x0 - x1) < 0.5) break;
                    /* last pixel */
                    e2 += dy;
                    /* keep track of error */
                    if (e2 > 255) { e2 -= dx; y0 += sy; }
                    /* x step */
                    x0 += sx;
                } while (true);
            }
        }
    }
    /// <summary>
    /// Drawing cubic Bezier curve choosing the algorithm by pen width.
    /// </summary>
    /// <param name="x0">Start point by x.</param>
    /// <param name="y0">Start point by y.</param>
    /// <param name="x1">First control point by x.</param>
    /// <param name="y1">First control point by y.</param>
    /// <param name="x2">Second control point by x.</param>
    /// <param name="y2">Second control point by y.</param>
    /// <param name="x3">End point by x.</param>
    /// <param name="y3">End point by y.</param>
    public void DrawCurve(int x0, int y0, int x1, int y1, int x2, int y2, int x3, int y3)
    {
        // This uses the same width test as PlotPoint: a scalar near 1 gets the anti-aliased curve,
        // any other gets the brush-stamped thick curve.
        if (Math.Abs(this.pen.GetScalar() - 1) < 0.5)
        {
            this.DrawAntialiasedCurve(x0, y0, x1, y1, x2, y2, x3, y3);
        }
        else
        {
            this.DrawThickCubic(x0, y0, x1, y1, x2, y2, x3, y3);
        }
    }

    /// <summary>
    /// Drawing antialiased cubic Bezier curve, sub-divided at its extrema.
    /// </summary>
    /// <param name="x0">Start point by x.</param>
    /// <param name="y0">Start point by y.</param>
    /// <param name="x1">First control point by x.</param>
    /// <param name="y1">First control point by y.</param>
    /// <param name="x2">Second control point by x.</param>
    /// <param name="y2">Second control point by y.</param>
    /// <param name="x3">End point by x.</param>
    /// <param name="y3">End point by y.</param>
    public void DrawAntialiasedCurve(int x0, int y0, int x1, int y1, int x2, int y2, int x3, int y3)
    {
        // Same split at the x and y extrema as DrawThickCubic, except that piece control points
        // are truncated to int.
        float t1, t2;
        int count = 0;
        float[] roots;
        float xc = x0 + x1 - x2 - x3;
        float xa = xc - 4 * (x1 - x2);
        float xb = x0 - x1 - x2 + x3;
        float xd = xb + 4 * (x1 + x2);
        float yc = y0 + y1 - y2 - y3;
        float ya = yc - 4 * (y1 - y2);
        float yb = y0 - y1 - y2 + y3;
        float yd = yb + 4 * (y1 + y2);
        float fx0 = x0;
        float fy0 = y0;
        t1 = xb * xb - xa * xc;
        roots = new float[5];
        if (Math.Abs(xa) < 0.5)
        {
            if (Math.Abs(xc) < 2f * Math.Abs(xb))
            {
                roots[count++] = xc / (2f * xb);
            }
        }
        else if (t1 > 0)
        {
            t2 = (float)Math.Sqrt(t1);
            /* root1 is against P4/P6 */
            t1 = (xb - t2) / xa;
            if (Math.Abs(t1) < 1)
            {
                roots[count++] = t1;
            }
            /* root2 is against P0/P2 */
            t1 = (xb + t2) / xa;
            if (Math.Abs(t1) < 1)
            {
                roots[count++] = t1;
            }
        }
        t1 = yb * yb - ya * yc;
        if (Math.Abs(ya) < 0.5)
        {
            if (Math.Abs(yc) < 2f * Math.Abs(yb))
            {
                roots[count++] = yc / (2f * yb);
            }
        }
        else if (t1 > 0)
        {
            t2 = (float)Math.Sqrt(t1);
            /* root1 is against P4/P6 */
            t1 = (yb - t2) / ya;
            if (Math.Abs(t1) < 1)
            {
                roots[count++] = t1;
            }
            /* root2 is against P0/P2 */
            t1 = (yb + t2) / ya;
            if (Math.Abs(t1) < 1)
            {
                roots[count++] = t1;
            }
        }
        /* bubble sort of 4 points */
        for (int i = 1; i < count; i++)
        {
            if ((t1 = roots[i - 1]) > roots[i])
            {
                roots[i - 1] = roots[i];
                roots[i] = t1;
                i = 0;
            }
        }
        t1 = -1;
        roots[count] = 1;
        /* apply sub-division */
        for (int i = 0; i <= count; i++)
        {
            t2 = roots[i];
            float fx1 = (t1 * (t1 * xb - 2f * xc) - t2 * (t1 * (t1 * xa - 2f * xb) + xc) + xd) / 8f - fx0;
            float fy1 = (t1 * (t1 * yb - 2f * yc) - t2 * (t1 * (t1 * ya - 2f * yb) + yc) + yd) / 8f - fy0;
            float fx2 = (t2 * (t2 * xb - 2f * xc) - t1 * (t2 * (t2 * xa - 2f * xb) + xc) + xd) / 8f - fx0;
            float fy2 = (t2 * (t2 * yb - 2f * yc) - t1 * (t2 * (t2 * ya - 2f * yb) + yc) + yd) / 8f - fy0;
            float fx3;
            fx0 -= fx3 = (t2 * (t2 * (3f * xb - t2 * xa) - 3f * xc) + xd) / 8f;
            float fy3;
            fy0 -= fy3 = (t2 * (t2 * (3f * yb - t2 * ya) - 3f * yc) + yd) / 8f;
            // Piece ends are rounded to the nearest pixel, and the next piece starts at the
            // rounded end.
            x3 = (int)(fx3 + 0.5);
            y3 = (int)(fy3 + 0.5);
            if (Math.Abs(fx0) > 0.5)
            {
                fx1 *= fx0 = (x0 - x3) / fx0;
                fx2 *= fx0;
            }
            if (Math.Abs(fy0) > 0.5)
            {
                fy1 *= fy0 = (y0 - y3) / fy0;
                fy2 *= fy0;
            }
            if (x0 != x3 || y0 != y3)
            {
                this.DrawAntialiasedCubicSegment(x0, y0, (int)(x0 + fx1), (int)(y0 + fy1), (int)(x0 + fx2), (int)(y0 + fy2), x3, y3);
            }
            x0 = x3;
            y0 = y3;
            fx0 = fx3;
            fy0 = fy3;
            t1 = t2;
        }
    }

    /// <summary>
    /// Drawing antialiased cubic Bezier segment.
    /// </summary>
    /// <param name="x0">Start point by x.</param>
    /// <param name="y0">Start point by y.</param>
    /// <param name="x1">First control point by x.</param>
    /// <param name="y1">First control point by y.</param>
    /// <param name="x2">Second control point by x.</param>
    /// <param name="y2">Second control point by y.</param>
    /// <param name="x3">End point by x.</param>
    /// <param name="y3">End point by y.</param>
    private void DrawAntialiasedCubicSegment(int x0, int y0, float x1, float y1, float x2, float y2, int x3, int y3)
    {
        double ab, ac, bc, xy, ex, dx, dy, xx, yy, cb;
        double ed = 0;
        double px = 0;
        double py = 0;
        int ip, fx, fy;
        int prevY = 0;
        float cur;
        int passes = 1;
        int stepX = x0 < x3 ? 1 : -1;
        int stepY = y0 < y3 ? 1 : -1;
        float xc = -Math.Abs(x0 + x1 - x2 - x3);
        float xa = xc - 4 * stepX * (x1 - x2);
        float xb = stepX * (x0 - x1 - x2 + x3);
        float yc = -Math.Abs(y0 + y1 - y2 - y3);
        float ya = yc - 4 * stepY * (y1 - y2);
        float yb = stepY * (y0 - y1 - y2 + y3);
        double threshold = 0.01;
        // Degenerate cubics are drawn as quadratics, with the control point rounded half up: x0=0
        // and x1=3 give (9+1)/2 = 5.
        if (Math.Abs(xa) < 0.5 && Math.Abs(ya) < 0.5)
        {
            /* degenerates to a quadratic curve */
            int cx = (int)((3f * x1 - x0 + 1f) / 2d);
            int cy = (int)((3f * y1 - y0 + 1f) / 2d);
            this.DrawQuadraticCurve(x0, y0, cx, cy, x3, y3);
            return;
        }
        // From here x1 and x2 are squared distances plus 1, as in DrawThickCubicSegment.
        x1 = (x1 - x0) * (x1 - x0) + (y1 - y0) * (y1 - y0) + 1f;
        x2 = (x2 - x3) * (x2 - x3) + (y2 - y3) * (y2 - y3) + 1f;
        do
        {
            ab = xa * yb - xb * ya;
            ac = xa * yc - xc * ya;
            bc = xb * yc - xc * yb;
            double curvature = 4 * ab * bc - ac * ac;
            ex = ab * (ab + ac - 3 * bc) + ac * ac;
            /* subdivide curve if denominator is too small */
            ip = ex > 0 ? 1 : (int)Math.Sqrt(1f + 1024f / x1);
            ab *= ip;
            ac *= ip;
            bc *= ip;
            ex *= ip * ip;
            xy = 9 * (ab + ac + bc) / 8;
            cb = 8f * (xa - ya);
            dx = 27 * (8 * ab * (yb * yb - ya * yc) + ex * (ya + 2f * yb + yc)) / 64 - ya * ya * (xy - ya);
            dy = 27 * (8 * ab * (xb * xb - xa * xc) - ex * (xa + 2f * xb + xc)) / 64 - xa * xa * (xy + xa);
            xx = 3 * (3 * ab * (3f * yb * yb - ya * ya - 2f * ya * yc) - ya * (3 * ac * (ya + yb) + ya * cb)) / 4;
            yy = 3 * (3 * ab * (3f * xb * xb - xa * xa - 2f * xa * xc) - xa * (3 * ac * (xa + xb) + xa * cb)) / 4;
            xy = xa * ya * (6 * ab + 6 * ac - 3 * bc + cb);
            ac = ya * ya;
            cb = xa * xa;
            xy = 3 * (xy + 9 * ip * (cb * yb * yc - xb * xc * ac) - 18f * xb * yb * ab) / 8;
            if (ex < 0)
            {
                /* negated curvature */
                dx = -dx;
                dy = -dy;
                xx = -xx;
                yy = -yy;
                xy = -xy;
                ac = -ac;
                cb = -cb;
            }
            ab = 6f * ya * ac;
            ac = -6f * xa * ac;
            bc = 6f * ya * cb;
            cb = -6f * xa * cb;
            dx += xy;
            ex = dx + dy;
            dy += xy;
            fx = fy = ip;
            bool leave = false;
            // The walk stops when either coordinate reaches the end. The final stroked line draws
            // the rest.
            while (x0 != x3 && y0 != y3)
            {
                /* intensity of the current pixel */
                cur = (float)Math.Min(xy - dx, dy - xy);
                ed = Math.Max(xy - dx, dy - xy);
                ed = ip * (ed + 2 * ed * cur * cur / (4 * ed * ed + cur * cur));
                cur = (float)(255 * Math.Abs(ex - (ip - fx + 1) * dx - (ip - fy + 1) * dy + ip * xy) / ed);
                // Alphas of 256 or more would not fit the byte and are not plotted.
                if (cur < 256f)
                {
                    this.PlotPoint(x0, y0, (byte)Math.Min(255f, cur));
                }
                // The side-pixel distances are taken before the sub-steps change ex, dx and dy.
                px = Math.Abs(ex - (ip - fx + 1) * dx + (fy - 1) * dy);
                py = Math.Abs(ex + (fx - 1) * dx - (ip - fy + 1) * dy);
                // Keeps the row from before the y step, so the side pixel of an x step is placed
                // against it.
                prevY = y0;
                do
                {
                    if (Math.Abs(curvature) >= -threshold && (dx + xx > xy || dy + yy < xy))
                    {
                        leave = true;
                        break;
                    }
                    cur = (float)(2 * ex + dx);
                    if (2 * ex + dy > 0)
                    {
                        /* x sub-step */
                        fx--;
                        ex += dx = dx + xx;
                        dy += xy = xy + ac;
                        yy += bc;
                        xx += ab;
                    }
                    if (cur <= 0f)
                    {
                        /* y sub-step */
                        fy--;
                        ex += dy = dy + yy;
                        dx += xy = xy + bc;
                        xx += ac;
                        yy += cb;
                    }
                } while (fx > 0 && fy > 0);
                if (leave)
                {
                    break;
                }
                if (2 * fy <= ip)
                {
                    /* y step */
                    if (py < ed)
                    {
                        this.PlotPoint(x0 + stepX, y0, (byte)Math.Min(255d, 255d * py / ed));
                    }
                    y0 += stepY;
                    fy += ip;
                }
                if (2 * fx <= ip)
                {
                    /* x step */
                    if (px < ed)
                    {
                        this.PlotPoint(x0, prevY + stepY, (byte)Math.Min(255d, 255d * px / ed));
                    }
                    x0 += stepX;
                    fx += ip;
                }
            }
            // If the walk reached the end without a gradient turn, the second round is not needed.
            if (!leave)
            {
                break;
            }
            /* finish the pixels at the sub-division point */
            if (2 * ex < dy && 2 * fy <= ip + 2 && py < ed)
            {
                this.PlotPoint(x0 + stepX, y0, (byte)Math.Min(255d, 255d * py / ed));
                y0 += stepY;
            }
            // These steps finish any half-done pixel steps at the split point before the ends are
            // swapped.
            if (2 * ex > dx && 2 * fx <= ip + 2)
            {
                if (px < ed)
                {
                    this.PlotPoint(x0, prevY + stepY, (byte)Math.Min(255d, 255d * px / ed));
                }
                x0 += stepX;
            }
            /* swap ends and draw the other half */
            int swap = x0;
            // The ends and directions are swapped so the second round walks in from the far end.
            x0 = x3;
            x3 = swap;
            stepX = -stepX;
            xb = -xb;
            swap = y0;
            y0 = y3;
            y3 = swap;
            stepY = -stepY;
            yb = -yb;
            x1 = x2;
        } while (passes-- > 0);
        /* plot remaining needle to end */
        this.DrawStrokedLine(x0, y0, x3, y3, (float)this.pen.GetScalar());
    }

    /// <summary>
    /// Drawing dot with the pen brush.
    /// </summary>
    /// <param name="x0">Coordinate of dot by x.</param>
    /// <param name="y0">Coordinate of dot by y.</param>
    /// <param name="i">Alpha value.</param>
    private void DrawBrushDot(int x0, int y0, byte i)
    {
        // The brush weight is the inverse of the alpha, so alpha 255 adds no colour.
        int X = 255 - i;

        // This is the brush radius. The +0.01 pushes an exact .5 upward past Math.Round's
        // round-to-even: scalar 5 gives 2.51, so radius 3 and a 7x7 area, while scalar 4 gives
        // radius 2. The mask must be at least (2*ht+1) square.
        var ht = (int)Math.Round(this.pen.GetScalar() * 1.0f / 2 + 0.01);
        for (int y = -ht; y <= ht; y++)
        {
            // Rows outside the rectangle are skipped before the mask is read.
            if (y0 + y < this.y)
                continue;

            if (y0 + y >= this.y + this.height)
                continue;

            for (int x = -ht; x <= ht; x++)
            {
                if (this.pen.GetMask()[y + ht][x + ht] == 0)
                    continue;

                if (x0 + x < this.x)
                    continue;

                if (x0 + x >= this.x + this.width)
                    continue;

                int primColor = imageData.GetPixel(x0 + x, y0 + y);
                int brushColor = pen.GetCombiner().Combine(x0 + x, y0 + y);
                // The mask value scales the weight: weight = (255 - i) * mask / 255.
                byte instenceColor = (byte)((X * pen.GetMask()[y + ht][x + ht] / 255d));

                int newColor = blendHelper.hcm(primColor, brushColor, instenceColor);

                imageData.WritePixel(x0 + x, y0 + y, newColor);
            }
        }
    }
    #endregion
}

/// <summary>
/// Byte storage backed by a single managed array. Array.Copy throws if a range runs past the array.
/// </summary>
internal sealed class ByteArraySource2 : ByteSource2
{
    byte[] arr;

    /// <summary>
    /// A new zeroed array of the given size, with 0 as the first base argument.
    /// </summary>
    public ByteArraySource2(int capacity)
        : this(new byte[capacity], 0)
    {
    }

    /// <summary>
    /// Passes the array length as the first base argument.
    /// </summary>
    public ByteArraySource2(byte[] source)
        : this(source, source.Length)
    {
    }

    public ByteArraySource2(byte[] source, int bufferOffset)
        : base(bufferOffset, source.Length)
    {
        this.arr = source;
    }

    protected override void SetByte(int position, byte value)
    {
        arr[position] = value;
    }

    protected override int CopyFrom(int position, byte[] buffer, int offset, int bufferLength)
    {
        Array.Copy(buffer, offset, arr, position, bufferLength);
        return bufferLength;
    }

    protected override int GetByte(int position)
    {
        return arr[position];
    }

    protected override int CopyOut(int position, byte[] buffer, int offset, int bufferLength)
    {
        Array.Copy(arr, position, buffer, offset, bufferLength);
        return bufferLength;
    }

    /// <summary>
    /// After Release, any read, write or copy throws because the array is gone.
    /// </summary>
    public override void Release()
    {
        this.arr = null;
    }

    /// <summary>
    /// Writes to specified <paramref name="stream" />.
    /// </summary>
    /// <param name="stream">The stream.</param>
    /// <param name="offset">The offset.</param>
    /// <param name="size">The size.</param>
    /// <returns>The number of bytes written.</returns>
    public override int WriteTo(System.IO.StreamWriter stream, int offset, int size)
    {
        // Writes to the underlying stream directly, so text still buffered in the StreamWriter is
        // not flushed first.
        stream.BaseStream.Write(this.arr, offset, size);
        return size;
    }
}
