/*
 * Computes a horizontal bar for one value and draws it, either as a PNG bitmap or as a group of
 * shapes. BarPainter turns the value akqx into a bar length between two bounds evaluated from its
 * Options. It scales that length into the range set by bfxj() and bfxk(), picks fill and border
 * colours, resolves the direction, and finds where the bar starts across the cell. CreateBarImage
 * and CreateBarShape repeat the same calculation and differ only in their output. ResourceBuilder
 * picks a RenderPlan constructor from the flags set on it. ScaledBarBase records a range's last
 * column and row, writes them into a shared EvalContext, and computes start and end offsets from
 * it.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.CompilerServices;

/// <summary>
/// Holds one CellFormatData (Options) and reads every setting from it each time it draws. Both
/// public drawing methods evaluate the two bounds again on every call.
/// </summary>
internal sealed class BarPainter : ChartElement
{
    /// <summary>
    /// Supplies the bounds, length percentages, colours, direction, axis mode and border settings
    /// read by both drawing methods. GetHostElement and IsEnabled also read from it.
    /// </summary>
    internal CellFormatData Options;
    /// <summary>
    /// When true, AlignToDevice and FitToCell snap coordinates to a grid scaled by
    /// UnitConverter3.msv()/72. They also shrink bars that have an Automatic border by 2. When
    /// false, coordinates pass through unchanged.
    /// </summary>
    private bool isExcel2007;
    public BarPainter(EvalContext excelGrid, double width, CellFormatData dBar) : base(excelGrid, width)
    {
        Options = dBar;
    }
    /// <summary>
    /// The three-argument constructor leaves isExcel2007 false, so no device alignment is applied.
    /// </summary>
    public BarPainter(EvalContext excelGrid, double width, CellFormatData dBar, bool isExcel2007) : this(excelGrid, width, dBar)
    {
        this.isExcel2007 = isExcel2007;
    }

    /// <summary>
    /// Static, so FillPath and DrawRectangle calls from every BarPainter instance on any thread run
    /// one at a time.
    /// </summary>
    private static readonly object DrawLock = new object();

    [SpecialName]
    internal override Cell4 GetHostElement()
    {
        return Options.bfwl;
    }

    /// <summary>
    /// Returns a list of [MemoryStream holding a PNG, int width, int height], or null if any step
    /// throws. The position is not returned, because the drawn rectangle is moved to x 0 inside the
    /// bitmap.
    /// </summary>
    public override ArrayList CreateBarImage(RectangleF rc)
    {
        float width = 0;
        ArrayList arrayList;
        double value = 0.0;
        double value2 = 0.0;
        // The second bound is evaluated only if the first yields a number. A bound that does not
        // yield a number leaves its value at 0.0, so if both fail the bounds are equal at zero and
        // the bar gets the minimum length.
        ScaleContext scale = akqy();
        Cell2 cell = Options.bfxg().aydo(scale);
        if (cell.shd())
        {
            value = ((NumberValue)cell).axdv();
            cell = Options.bfxf().aydo(scale);
            if (cell.shd())
            {
                value2 = ((NumberValue)cell).axdv();
            }
        }
        // Runs once both bounds are read and before any length is computed.
        scale.xba();
        try
        {
            // Equal bounds would make the ratio below divide by zero, so the length is chosen
            // directly: 0 for a zero bound, otherwise full, half or nothing depending on how akqx
            // compares with the bound.
            if (value == value2)
            {
                if (value == 0.0)
                {
                    width = 0f;
                }
                else
                {
                    // When akqx equals the shared bound, the bar is full only if the first bound
                    // is of type Max and the second of type Min; any other combination gives half
                    // length.
                    if (akqx == value)
                    {
                        if (Options.bfxg().aydu() == BorderStyle6.Max && Options.bfxf().aydu() == BorderStyle6.Min)
                        {
                            width = 1f;
                        }
                        else
                        {
                            width = 0.5f;
                        }
                    }
                    else
                    {
                        if (akqx > value)
                        {
                            width = 1f;
                        }
                        else
                        {
                            width = 0f;
                        }
                    }
                }
            }
            else if (value < value2 && value2 > 0.0 && Options.bfxg().aydu() == BorderStyle6.Max && Options.bfxa() == imx.None)
            {
                // The first bound lies below a positive second bound, the first is of type Max and
                // the axis mode is None, so the bar length is forced to 0 before scaling.
                width = 0f;
            }
            else
            {
                // With a non-negative lower bound the length is the position of akqx between the
                // bounds. For example, bounds 100 and 0 with akqx 25 give (25-0)/(100-0) = 0.25.
                if (value2 >= 0.0)
                {
                    if (Options.bfxf().aydu() == BorderStyle6.Min)
                    {
                        // A Min-type second bound is treated as zero, so only the first bound
                        // matters. For example, akqx 25 over 100 gives 0.25 whatever value2 holds.
                        width = (float)(akqx / value);
                    }
                    else
                    {
                        width = (float)((akqx - value2) / (value - value2));
                    }
                    if (Options.bfxa() == imx.Center)
                    {
                        // In Center mode each side of the axis gets only half of the cell, so the
                        // length is halved.
                        width /= 2f;
                    }
                }
                else
                {
                    // Both bounds are at or below zero. The length is the magnitude of akqx
                    // against the magnitude of value2 when the first bound is of type Max;
                    // otherwise it is the usual ratio.
                    if (value <= 0.0)
                    {
                        if (Options.bfxg().aydu() == BorderStyle6.Max)
                        {
                            width = (float)(Math.Abs(akqx) / Math.Abs(value2));
                        }
                        else
                        {
                            width = (float)((akqx - value2) / (value - value2));
                        }
                        if (Options.bfxa() == imx.Center)
                        {
                            width /= 2f;
                        }
                        else
                        {
                            if (Options.bfxa() == imx.Additional)
                            {
                                // Additional mode measures from the opposite end, so the length is
                                // mirrored: 0.3 becomes 0.7.
                                width = 1f - width;
                            }
                        }
                    }
                    else
                    {
                        // The bounds straddle zero. For example, bounds 50 and -50 with akqx -20
                        // in None mode give 20/100 = 0.2 of the full cell.
                        imx mode = Options.bfxa();
                        if (mode == imx.None)
                        {
                            width = (float)(Math.Abs(akqx) / (value - value2));
                        }
                        else
                        {
                            if (mode == imx.Center)
                            {
                                // Center mode measures against the larger magnitude over half the
                                // cell. For example, bounds 80 and -40 with akqx 20 give 20/80/2 =
                                // 0.125.
                                double value3 = Math.Max(Math.Abs(value2), Math.Abs(value));
                                width = (float)(Math.Abs(akqx) / value3 / 2.0);
                            }
                            else
                            {
                                if (mode == imx.Additional)
                                {
                                    width = (float)((akqx - value2) / (value - value2));
                                }
                                else
                                {
                                    width = (float)(Math.Abs(akqx) / (value - value2));
                                }
                            }
                        }
                    }
                }
            }
            // Maps the 0..1 length into the bfxj()..bfxk() percentage range. For example, 0.25
            // with bfxj 10 and bfxk 90 gives (0.25*80+10)/100 = 0.30.
            width = (width * (Options.bfxk() - Options.bfxj()) + Options.bfxj()) / 100f;
            // Clamps the result to the range, since lengths above 1 or below 0 (akqx outside the
            // bounds) would otherwise pass through.
            if (width > Options.bfxk() / 100f)
            {
                width = Options.bfxk() / 100f;
            }
            if (width < Options.bfxj() / 100f)
            {
                width = Options.bfxj() / 100f;
            }
            Color color;
            // Negative values use bfxe().awiu() only when bfxe().awiv() is Automatic; every other
            // case uses bfxi(). FromArgb(255, c) forces the colour fully opaque.
            if (akqx < 0.0 && Options.bfxe().awiv() == cev.Automatic)
            {
                color = Color.FromArgb(255, Options.bfxe().awiu());
            }
            else
            {
                color = Color.FromArgb(255, Options.bfxi());
            }
            // Opaque white is the fixed far end of each gradient fill.
            Color NegativeColor = Color.FromArgb(255, 255, 255, 255);

            // A Context direction becomes RightToLeft or LeftToRight according to opy() on the
            // host element, so later code only handles those two directions.
            TextDirection2 direction = Options.bfxc();
            if (direction == TextDirection2.Context)
            {
                if (this.Options.bfwl.arps.bkfg.opy())
                {
                    direction = TextDirection2.RightToLeft;
                }
                else
                {
                    direction = TextDirection2.LeftToRight;
                }
            }
            // num2 is the axis position as a fraction of the cell width. For bounds 50 and -150 in
            // None mode it is 150/200 = 0.75 for LeftToRight and 50/200 = 0.25 for RightToLeft.
            // Center mode always uses 0.5.
            float num2 = 0f;
            if (value2 < 0.0 && value > 0.0)
            {
                if (Options.bfxa() == imx.None)
                {
                    if (direction == TextDirection2.RightToLeft)
                    {
                        num2 = (float)(value / (value - value2));
                    }
                    else
                    {
                        num2 = (float)(Math.Abs(value2) / (value - value2));
                    }
                }
                else
                {
                    if (Options.bfxa() == imx.Center)
                    {
                        num2 = 0.5f;
                    }
                }
            }
            else
            {
                // When the bounds do not straddle zero, bars start at the left edge for
                // LeftToRight or the right edge for RightToLeft. The edges swap when both bounds
                // are non-positive.
                if (value2 >= 0.0)
                {
                    if (direction == TextDirection2.RightToLeft)
                    {
                        num2 = 1f;
                    }
                    else
                    {
                        num2 = 0f;
                    }
                    if (Options.bfxa() == imx.Center)
                    {
                        num2 = 0.5f;
                    }
                }
                else
                {
                    if (value <= 0.0)
                    {
                        if (direction == TextDirection2.RightToLeft)
                        {
                            num2 = 0f;
                        }
                        else
                        {
                            num2 = 1f;
                        }
                        if (Options.bfxa() == imx.Center)
                        {
                            num2 = 0.5f;
                        }
                    }
                }
            }
            // The path, brush, graphics and bitmap are created inside the try so that the finally
            // block releases whatever was allocated.
            GraphicsPath graphicsPath = new GraphicsPath();
            Brush brush = null;
            Graphics graphics = null;
            Bitmap bitmap = null;
            try
            {
                RectangleF bar;
                // When the axis sits inside the cell outside Additional mode, bars for RightToLeft
                // positives and LeftToRight negatives grow leftward from the axis. All other bars
                // grow rightward.
                if (value2 < 0.0 && value > 0.0 && Options.bfxa() != imx.Additional)
                {
                    if ((direction == TextDirection2.RightToLeft && akqx >= 0.0) || (direction == TextDirection2.LeftToRight && akqx < 0.0))
                    {
                        PointF location = rc.Location;
                        // A leftward bar ends at the axis. For example, with rc.X 0, width 100,
                        // num2 0.5 and width 0.3, it spans x 20..50.
                        float num = location.X + rc.Width * num2 - rc.Width * width;
                        location = rc.Location;
                        bar = new RectangleF(new PointF(num, location.Y + 1f), new SizeF(rc.Width * width, rc.Height - 2f));
                        // FitToCell works on a rectangle inset by 1 pixel vertically. Restoring Y
                        // and Height afterwards and setting X to 0 places the fill at the bitmap's
                        // left edge at the full cell height.
                        bar = FitToCell(bar, rc);
                        bar.Y -= 1f;
                        bar.X = 0f;
                        bar.Height += 2f;
                        graphicsPath.AddRectangle(bar);
                        if (Options.bfxb() == fhy.Automatic)
                        {
                            brush = new SolidBrush(color);
                        }
                        else
                        {
                            // The gradient angle is 0 for negative values and 180 for others. This
                            // flips which end of the bar is white.
                            brush = new LinearGradientBrush(bar, NegativeColor, color, (akqx < 0.0) ? 0f : 180f);
                        }
                    }
                    else
                    {
                        PointF location3 = rc.Location;
                        float num = location3.X + rc.Width * num2;
                        location3 = rc.Location;
                        bar = new RectangleF(new PointF(num, location3.Y + 1f), new SizeF(rc.Width * width, rc.Height - 2f));
                        bar = FitToCell(bar, rc);
                        bar.Y -= 1f;
                        bar.X = 0f;
                        bar.Height += 2f;
                        graphicsPath.AddRectangle(bar);
                        if (Options.bfxb() == fhy.Automatic)
                        {
                            brush = new SolidBrush(color);
                        }
                        else
                        {
                            brush = new LinearGradientBrush(bar, NegativeColor, color, 180f);
                        }
                    }
                }
                else
                {
                    // Outside the straddling case, a bar grows leftward for RightToLeft positives.
                    // For negatives it grows leftward in RightToLeft with Additional mode, or in
                    // LeftToRight without it.
                    if ((direction == TextDirection2.RightToLeft && akqx >= 0.0) || (akqx < 0.0 && ((direction == TextDirection2.RightToLeft && Options.bfxa() == imx.Additional) || (direction == TextDirection2.LeftToRight && Options.bfxa() != imx.Additional))))
                    {
                        PointF location5 = rc.Location;
                        float num = location5.X + rc.Width * num2 - rc.Width * width;
                        location5 = rc.Location;
                        bar = new RectangleF(new PointF(num, location5.Y + 1f), new SizeF(rc.Width * width, rc.Height - 2f));
                        bar = FitToCell(bar, rc);
                        bar.Y -= 1f;
                        bar.X = 0f;
                        bar.Height += 2f;
                        graphicsPath.AddRectangle(bar);
                        if (Options.bfxb() == fhy.Automatic)
                        {
                            brush = new SolidBrush(color);
                        }
                        else
                        {
                            brush = new LinearGradientBrush(bar, NegativeColor, color, 180f);
                        }
                    }
                    else
                    {
                        PointF location7 = rc.Location;
                        float num = location7.X + rc.Width * num2;
                        location7 = rc.Location;
                        bar = new RectangleF(new PointF(num, location7.Y + 1f), new SizeF(rc.Width * width, rc.Height - 2f));
                        bar = FitToCell(bar, rc);
                        bar.Y -= 1f;
                        bar.X = 0f;
                        bar.Height += 2f;
                        graphicsPath.AddRectangle(bar);
                        if (Options.bfxb() == fhy.Automatic)
                        {
                            brush = new SolidBrush(color);
                        }
                        else
                        {
                            brush = new LinearGradientBrush(bar, NegativeColor, color, 180f);
                        }
                    }
                }
                // Bitmap rejects zero dimensions, so an empty bar still yields a 1x1 image.
                // Negative sizes throw and end in the catch, which returns null.
                int num7 = (int)bar.Width;
                int num8 = (int)bar.Height;
                if (num7 == 0 || num8 == 0)
                {
                    num7 = 1;
                    num8 = 1;
                }
                bitmap = new Bitmap(num7, num8);
                graphics = Graphics.FromImage(bitmap);
                lock (DrawLock)
                {
                    graphics.FillPath(brush, graphicsPath);
                }
                // The outline is drawn only for a non-zero bar whose border setting is Automatic.
                // Its colour comes from bfxd().ancc(), except for negative values when
                // bfxe().awis() is not Manual, which use bfxe().awir().
                if (Options.bfxd().ancd() == Direction.Automatic && width > 0f)
                {
                    Color color3;
                    if (akqx >= 0.0 || Options.bfxe().awis() == cev.Manual)
                    {
                        color3 = Color.FromArgb(255, Options.bfxd().ancc());
                    }
                    else
                    {
                        color3 = Color.FromArgb(255, Options.bfxe().awir());
                    }
                    // DrawRectangle paints width+1 by height+1 pixels, so shrinking the rectangle
                    // keeps the 1-pixel outline inside the bitmap.
                    Rectangle rectangle = new Rectangle((int)bar.X, (int)bar.Y, (int)bar.Width - 1, (int)bar.Height - 2);
                    using (Pen pen = new Pen(color3, 1f))
                    lock (DrawLock)
                    {
                        graphics.DrawRectangle(pen, rectangle);
                    }
                }
                // The Graphics is released before Save so all drawing is complete in the bitmap.
                // The finally block calls Dispose again on every path.
                graphics.Dispose();
                MemoryStream memoryStream = new MemoryStream();
                // The stream is not disposed here and is left positioned at its end after Save.
                // The caller owns it and must rewind it before reading.
                bitmap.Save(memoryStream, ImageFormat.Png);
                memoryStream.Flush();
                arrayList = new ArrayList
                {
                    memoryStream,
                    (int)bar.Width,
                    (int)bar.Height
                };
            }
            finally
            {
                if (graphics != null)
                {
                    graphics.Dispose();
                }
                if (bitmap != null)
                {
                    bitmap.Dispose();
                }
                if (brush != null)
                {
                    brush.Dispose();
                }
                graphicsPath.Dispose();
            }
        }
        catch
        {
            // Any failure in length, colour or drawing yields null instead of an exception.
            arrayList = null;
        }
        return arrayList;
    }

    /// <summary>
    /// Builds the same bar as CreateBarImage, but as shapes in a DrawingGroup in cell coordinates.
    /// The group holds the cell frame, the bar fill or gradient bands, an optional border and an
    /// optional dashed axis line. Returns null on any exception.
    /// </summary>
    public override DrawingGroup CreateBarShape(RectangleF rc, double[] lineWidths, Alignment8 fillAppearance, Alignment8 borderAppearance)
    {
        float num = 0f;
        // All bar geometry uses the cell rectangle inset by 1 on each side. For example,
        // 0,0,100,20 becomes 1,1,98,18.
        RectangleF rectangleF = new RectangleF(rc.X + 1f, rc.Y + 1f, rc.Width - 2f, rc.Height - 2f);
        double num2 = 0.0;
        double num3 = 0.0;
        DrawingGroup result;
        ScaleContext scale = akqy();
        Cell2 cell = Options.bfxg().aydo(scale);
        if (cell.shd())
        {
            num2 = ((NumberValue)cell).axdv();
            cell = Options.bfxf().aydo(scale);
            if (cell.shd())
            {
                num3 = ((NumberValue)cell).axdv();
            }
        }
        scale.xba();
        try
        {
            if (num2 == num3)
            {
                if (num2 == 0.0)
                {
                    num = 0f;
                }
                else
                {
                    if (akqx == num2)
                    {
                        if (this.Options.bfxg().aydu() == BorderStyle6.Max && this.Options.bfxf().aydu() == BorderStyle6.Min)
                        {
                            num = 1f;
                        }
                        else
                        {
                            num = 0.5f;
                        }
                    }
                    else
                    {
                        if (akqx > num2)
                        {
                            num = 1f;
                        }
                        else
                        {
                            num = 0f;
                        }
                    }
                }
            }
            else if (num2 < num3 && num3 > 0.0 && this.Options.bfxg().aydu() == BorderStyle6.Max && this.Options.bfxa() == imx.None)
            {
                num = 0f;
            }
            else
            {
                if (num3 >= 0.0)
                {
                    if (this.Options.bfxf().aydu() == BorderStyle6.Min)
                    {
                        num = (float)(akqx / num2);
                    }
                    else
                    {
                        num = (float)((akqx - num3) / (num2 - num3));
                    }
                    if (this.Options.bfxa() == imx.Center)
                    {
                        num /= 2f;
                    }
                }
                else
                {
                    if (num2 <= 0.0)
                    {
                        if (this.Options.bfxg().aydu() == BorderStyle6.Max)
                        {
                            num = (float)(Math.Abs(akqx) / Math.Abs(num3));
                        }
                        else
                        {
                            // This branch computes (|akqx| - |num2|)/(num2 - num3). For example,
                            // bounds -10 and -50 with akqx -30 give (30-10)/40 = 0.5.
                            num = (float)((Math.Abs(akqx) - Math.Abs(num2)) / (num2 - num3));
                        }
                        if (this.Options.bfxa() == imx.Center)
                        {
                            num /= 2f;
                        }
                        else
                        {
                            if (this.Options.bfxa() == imx.Additional)
                            {
                                num = 1f - num;
                            }
                        }
                    }
                    else
                    {
                        imx mode = this.Options.bfxa();
                        if (mode == imx.None)
                        {
                            num = (float)(Math.Abs(akqx) / (num2 - num3));
                        }
                        else
                        {
                            if (mode == imx.Center)
                            {
                                double value = Math.Max(Math.Abs(num3), Math.Abs(num2));
                                num = (float)(Math.Abs(akqx) / value / 2.0);
                            }
                            else
                            {
                                if (mode == imx.Additional)
                                {
                                    num = (float)((akqx - num3) / (num2 - num3));
                                }
                                else
                                {
                                    num = (float)(Math.Abs(akqx) / (num2 - num3));
                                }
                            }
                        }
                    }
                }
            }
            // Scaled and clamped into the bfxj()..bfxk() percentage range, as in the bitmap path.
            num = (num * (this.Options.bfxk() - this.Options.bfxj()) + this.Options.bfxj()) / 100f;
            if (num > this.Options.bfxk() / 100f)
            {
                num = this.Options.bfxk() / 100f;
            }
            if (num < this.Options.bfxj() / 100f)
            {
                num = this.Options.bfxj() / 100f;
            }
            Color barColor;
            if (this.Options.bfxe().awiv() == cev.Automatic && akqx < 0.0)
            {
                barColor = Color.FromArgb(255, this.Options.bfxe().awiu());
            }
            else
            {
                barColor = Color.FromArgb(255, this.Options.bfxi());
            }
            // Opaque white, used as one end of each gradient band list.
            Color zero = Color.FromArgb(255, 255, 255, 255);
            TextDirection2 direction = this.Options.bfxc();
            if (direction == TextDirection2.Context)
            {
                if (this.Options.bfwl.arps.bkfg.opy())
                {
                    direction = TextDirection2.RightToLeft;
                }
                else
                {
                    direction = TextDirection2.LeftToRight;
                }
            }
            float offset = 0f;
            if (num3 < 0.0 && num2 > 0.0)
            {
                if (this.Options.bfxa() == imx.None)
                {
                    if (direction == TextDirection2.RightToLeft)
                    {
                        offset = (float)(num2 / (num2 - num3));
                    }
                    else
                    {
                        offset = (float)(Math.Abs(num3) / (num2 - num3));
                    }
                }
                else
                {
                    if (this.Options.bfxa() == imx.Center)
                    {
                        offset = 0.5f;
                    }
                }
            }
            else
            {
                if (num3 >= 0.0)
                {
                    if (direction == TextDirection2.RightToLeft)
                    {
                        offset = 1f;
                    }
                    else
                    {
                        offset = 0f;
                    }
                    if (this.Options.bfxa() == imx.Center)
                    {
                        offset = 0.5f;
                    }
                }
                else
                {
                    if (num2 <= 0.0)
                    {
                        if (direction == TextDirection2.RightToLeft)
                        {
                            offset = 0f;
                        }
                        else
                        {
                            offset = 1f;
                        }
                        if (this.Options.bfxa() == imx.Center)
                        {
                            offset = 0.5f;
                        }
                        else
                        {
                            // Unlike the bitmap path, the edge offset is mirrored for non-positive
                            // bounds in Additional mode, so the bar starts from the opposite edge.
                            if (this.Options.bfxa() == imx.Additional)
                            {
                                offset = 1f - offset;
                            }
                        }
                    }
                }
            }
            // Starts empty. If the length is too small and no axis line applies, an empty group is
            // returned.
            DrawingGroup input = new DrawingGroup();
            // Bars narrower than 0.001 units are skipped entirely, along with their frame and
            // border.
            if (num * rectangleF.Width > 0.001f)
            {
                ArrayList list = null;
                RectangleF barRect;
                PointF location;
                if (num3 < 0.0 && num2 > 0.0 && this.Options.bfxa() != imx.Additional)
                {
                    if ((direction == TextDirection2.RightToLeft && akqx >= 0.0) || (direction == TextDirection2.LeftToRight && akqx < 0.0))
                    {
                        location = rectangleF.Location;
                        float num4 = location.X + rectangleF.Width * offset - rectangleF.Width * num;
                        location = rectangleF.Location;
                        barRect = new RectangleF(new PointF(num4, location.Y), new SizeF(rectangleF.Width * num, rectangleF.Height));
                        // AlignToDevice snaps the bar to the device grid only when isExcel2007 is
                        // set.
                        barRect = this.AlignToDevice(barRect, rectangleF);
                        if (this.Options.bfxb() == fhy.Automatic)
                        {
                            ShapeElement4 image2 = new ShapeElement4(barRect);
                            image2.SetFill(new SolidBrush(barColor));
                            input.aroh(image2);
                        }
                        else
                        {
                            // Non-Automatic fills become a list of horizontal gradient bands. The
                            // white end sits toward the left for leftward bars and toward the
                            // right for rightward bars.
                            list = GradientPainter.CreateBandList(zero, barColor, barRect, ColorBand.Horizontal, 1);
                        }
                    }
                    else
                    {
                        location = rectangleF.Location;
                        float num4 = location.X + rectangleF.Width * offset;
                        location = rectangleF.Location;
                        barRect = new RectangleF(new PointF(num4, location.Y), new SizeF(rectangleF.Width * num, rectangleF.Height));
                        barRect = this.AlignToDevice(barRect, rectangleF);
                        if (this.Options.bfxb() == fhy.Automatic)
                        {
                            ShapeElement4 image3 = new ShapeElement4(barRect);
                            image3.SetFill(new SolidBrush(barColor));
                            input.aroh(image3);
                        }
                        else
                        {
                            list = GradientPainter.CreateBandList(barColor, zero, barRect, ColorBand.Horizontal, 1);
                        }
                    }
                }
                else
                {
                    if ((direction == TextDirection2.RightToLeft && akqx >= 0.0) || (akqx < 0.0 && ((direction == TextDirection2.RightToLeft && this.Options.bfxa() == imx.Additional) || (direction == TextDirection2.LeftToRight && this.Options.bfxa() != imx.Additional))))
                    {
                        location = rectangleF.Location;
                        float num4 = location.X + rectangleF.Width * offset - rectangleF.Width * num;
                        location = rectangleF.Location;
                        barRect = new RectangleF(new PointF(num4, location.Y), new SizeF(rectangleF.Width * num, rectangleF.Height));
                        barRect = this.AlignToDevice(barRect, rectangleF);
                        if (this.Options.bfxb() == fhy.Automatic)
                        {
                            ShapeElement4 image4 = new ShapeElement4(barRect);
                            image4.SetFill(new SolidBrush(barColor));
                            input.aroh(image4);
                        }
                        else
                        {
                            list = GradientPainter.CreateBandList(zero, barColor, barRect, ColorBand.Horizontal, 1);
                        }
                    }
                    else
                    {
                        location = rectangleF.Location;
                        float num4 = location.X + rectangleF.Width * offset;
                        location = rectangleF.Location;
                        barRect = new RectangleF(new PointF(num4, location.Y), new SizeF(rectangleF.Width * num, rectangleF.Height));
                        barRect = this.AlignToDevice(barRect, rectangleF);
                        if (this.Options.bfxb() == fhy.Automatic)
                        {
                            ShapeElement4 image5 = new ShapeElement4(barRect);
                            image5.SetFill(new SolidBrush(barColor));
                            input.aroh(image5);
                        }
                        else
                        {
                            list = GradientPainter.CreateBandList(barColor, zero, barRect, ColorBand.Horizontal, 1);
                        }
                    }
                }
                // The frame shape for the inset cell rectangle is added through put, separately
                // from the aroh calls used for the bar pieces.
                input.put(new ShapeElement4(rectangleF));
                if (list != null)
                {
                    // Bands are added after the frame so they follow it in the group's order.
                    foreach (ShapeElement4 band in list)
                    {
                        input.aroh(band);
                    }
                }
                if (this.Options.bfxd().ancd() == Direction.Automatic)
                {
                    Color color;
                    if (akqx >= 0.0 || this.Options.bfxe().awis() == cev.Manual)
                    {
                        color = Color.FromArgb(255, this.Options.bfxd().ancc());
                    }
                    else
                    {
                        color = Color.FromArgb(255, this.Options.bfxe().awir());
                    }
                    ShapeElement4 image = new ShapeElement4(barRect);
                    // The border uses lineWidths[0]. An empty array throws here and the method
                    // returns null.
                    image.SetStyle(new BorderPen(color, (float)lineWidths[0]));
                    input.aroh(image);
                }
            }
            // An axis line is drawn only when the offset lies strictly inside the cell, outside
            // Additional mode, and when bfwz() is not pure white.
            if (offset > 0f && offset < 1f && this.Options.bfxa() != imx.Additional)
            {
                Color color2 = Color.FromArgb(255, this.Options.bfwz());
                if (color2.R != 255 || color2.G != 255 || color2.B != 255)
                {
                    BorderPen pen = new BorderPen(color2, (float)lineWidths[0]);
                    pen.azqq(PenType.SolidColor);
                    // The dash array {1, 1} alternates equal on and off segments.
                    pen.azqr(new float[]
                    {
                        1f,
                        1f
                    });
                    PointF location4 = rectangleF.Location;
                    // The vertical line runs at the axis across the inset height. For example,
                    // offset 0.5 on an inset rectangle at x 1 with width 98 puts it at x 50.
                    float num5 = location4.X + rectangleF.Width * offset;
                    float startX = num5;
                    location4 = rectangleF.Location;
                    float startY = location4.Y;
                    float x2 = num5;
                    location4 = rectangleF.Location;
                    input.aroh(new PointPair(startX, startY, x2, location4.Y + rectangleF.Height, pen));
                }
            }
            result = input;
        }
        catch
        {
            // Errors from evaluation, indexing or shape building all collapse to a null result.
            result = null;
        }
        return result;
    }

    public override bool IsEnabled()
    {
        return Options.bfxl();
    }
    /// <summary>
    /// In the isExcel2007 mode with an Automatic border, the width and height shrink by 2 when they
    /// stay positive, leaving room for the outline. Sizes snap with a minimum of one device unit.
    /// </summary>
    private RectangleF AlignToDevice(RectangleF rect, RectangleF bounds)
    {
        float left = rect.Left;
        float right = rect.Right;
        if (isExcel2007)
        {
            if (Options.bfxd().ancd() == Direction.Automatic)
            {
                return new RectangleF(AlignToDevice(left, false), AlignToDevice(rect.Top, false), AlignToDevice((right - left - 2f > 0f) ? (right - left - 2f) : (right - left), true), AlignToDevice((rect.Height - 2f > 0f) ? (rect.Height - 2f) : rect.Height, true));
            }
        }
        return new RectangleF(AlignToDevice(left, false), AlignToDevice(rect.Top, false), AlignToDevice(right - left, true), AlignToDevice(rect.Height, true));
    }
    /// <summary>
    /// Sizes that round to zero become one unit so a visible bar never disappears. Positions may
    /// round to zero.
    /// </summary>
    private float AlignToDevice(float value, bool isSize)
    {
        if (!isExcel2007)
        {
            return value;
        }
        // Scales by msv()/72, adds 0.5 and truncates, then scales back. For example, with msv()
        // 96, 10.2 gives 13.6+0.5 → 14 → 10.5.
        int num = (int)(value * (float)UnitConverter3.msv() / 72f + 0.5);
        num = ((num != 0 || !isSize) ? num : 1);
        return (float)num * 72f / (float)UnitConverter3.msv();
    }
    /// <summary>
    /// Pulls bar edges that lie within 0.1 of the cell's left or right edge inward by 1, so the bar
    /// does not touch the cell's edge lines. Then it snaps the result with the single-argument
    /// AlignToDevice.
    /// </summary>
    private RectangleF FitToCell(RectangleF rect, RectangleF bounds)
    {
        float num = rect.Left;
        float num2 = rect.Right;
        // For example, bounds 0..100 and a bar from 0.05 to 99.95 become 1..99.
        if (Math.Abs(num - bounds.Left) <= 0.1)
        {
            num = bounds.Left + 1f;
        }
        if (Math.Abs(num2 - bounds.Right) <= 0.1)
        {
            num2 = bounds.Right - 1f;
        }
        // If pulling both edges in crosses them (a bar under about 2 units wide), the unadjusted
        // rectangle is snapped instead.
        if (num2 - num < 0f)
        {
            if (!isExcel2007 || Options.bfxd().ancd() != Direction.Automatic)
            {
                return new RectangleF(AlignToDevice(rect.X), AlignToDevice(rect.Y), AlignToDevice(rect.Width), AlignToDevice(rect.Height));
            }
            return new RectangleF(AlignToDevice(rect.X), AlignToDevice(rect.Y), AlignToDevice((rect.Width - 2f > 0f) ? (rect.Width - 2f) : rect.Width), AlignToDevice((rect.Height - 2f > 0f) ? (rect.Height - 2f) : rect.Height));
        }
        if (isExcel2007 && Options.bfxd().ancd() == Direction.Automatic)
        {
            return new RectangleF(AlignToDevice(num), AlignToDevice(rect.Top), AlignToDevice((num2 - num - 2f > 0f) ? (num2 - num - 2f) : (num2 - num)), AlignToDevice((rect.Height - 2f > 0f) ? (rect.Height - 2f) : rect.Height));
        }
        return new RectangleF(AlignToDevice(num), AlignToDevice(rect.Top), AlignToDevice(num2 - num), AlignToDevice(rect.Height));
    }
    /// <summary>
    /// Same rounding as the sized overload but with no one-unit minimum, so a tiny width can snap
    /// to zero.
    /// </summary>
    private float AlignToDevice(float value)
    {
        float result;
        if (!this.isExcel2007)
        {
            result = value;
        }
        else
        {
            int num = (int)((float)UnitConverter3.msv() * value / 72f + 0.5);
            result = (float)num * 72f / (float)UnitConverter3.msv();
        }
        return result;
    }
}
/// <summary>
/// Fluent builder: each setter stores its value and returns the same instance, so calls can be
/// chained before one of the Build methods.
/// </summary>
internal sealed class ResourceBuilder
{
    private bool embedded;
    private PathAnchor encoder;
    private PathAnchor decoder;
    /// <summary>
    /// Embedded takes priority over encoder and decoder in CreatePlan.
    /// </summary>
    public ResourceBuilder SetEmbedded(bool value)
    {
        embedded = value;
        return this;
    }
    public ResourceBuilder SetEncoder(PathAnchor value)
    {
        encoder = value;
        return this;
    }
    public ResourceBuilder SetDecoder(PathAnchor value)
    {
        decoder = value;
        return this;
    }
    /// <summary>
    /// Wraps data.bvcm() in a ContainerReader with a Header built from data.bvcl(), and hands the
    /// same data to the plan via SetPainter. BuildFromBytes does neither.
    /// </summary>
    public RenderPlan BuildFromStream(FormatterStep step, CertificateData data)
    {
        ImageSource source = new ImageSource(new ContainerReader(data.bvcm(), new Header(data.bvcl())));
        RenderPlan plan = CreatePlan(step, source);
        plan.SetPainter(data);
        return plan;
    }
    /// <summary>
    /// Wraps the raw bytes in an AsnOctetString. No SetPainter call follows.
    /// </summary>
    public RenderPlan BuildFromBytes(FormatterStep step, byte[] data)
    {
        ImageSource source = new ImageSource(new AsnOctetString(data));
        return CreatePlan(step, source);
    }
    /// <summary>
    /// Picks one of three RenderPlan constructors: embedded, encoder/decoder, or plain.
    /// </summary>
    private RenderPlan CreatePlan(FormatterStep step, ImageSource source)
    {
        if (this.embedded)
        {
            return new RenderPlan(source, step, true);
        }
        if (encoder != null || this.decoder != null)
        {
            if (encoder == null)
            {
                // Writes the default into the field, so later builds from this builder reuse the
                // same DefaultStore instance. The decoder may still be null.
                encoder = new DefaultStore();
            }
            return new RenderPlan(source, step, encoder, decoder);
        }
        return new RenderPlan(source, step);
    }
}
/// <summary>
/// Shared base that records a range's last column and row and whether it is a single cell. It
/// writes those limits into the EvalContext it is given and precomputes start and end offsets.
/// </summary>
internal abstract class ScaledBarBase : BindingBase
{
    /// <summary>
    /// The context passed to the constructor; its bkye and bkyf fields are overwritten there.
    /// </summary>
    protected EvalContext HostPlot;
    protected readonly bool HasStartOffset;
    protected readonly bool HasEndOffset;
    protected readonly bool IsExtended;
    protected bool IsPending;
    /// <summary>
    /// Each offset holds -1 when its Has flag is false, so -1 marks an offset that was not
    /// computed.
    /// </summary>
    protected readonly long StartOffsetTicks;
    protected readonly long EndOffsetTicks;
    protected readonly int LastColumn;
    protected readonly int LastRow;
    protected bool IsFlagged;
    /// <summary>
    /// The -1 defaults mean unset. Nothing here assigns them, IsPending or IsFlagged.
    /// </summary>
    protected int FirstIndex = -1;
    protected int FirstRow = -1;
    protected bool IsVisible = true;
    internal ScaledBarBase(CellRange5 range, EvalContext context)
    : base(range.bnmh())
    {
        HostPlot = context;
        // Both limits are one less than the values read from bnmh(). For example, 10 gives 9.
        LastColumn = range.bnmh().bhlw - 1;
        LastRow = range.bnmh().bhly - 1;
        bool flag = false;
        bool flag2 = false;
        // A single cell sets both context limits. It computes a start offset unless IsFrozen() and
        // an end offset unless IsWrapped().
        if (range.IsSingleCell())
        {
            IsExtended = true;
            context.bkye = LastColumn;
            // The cast to short wraps values above 32767. For example, 1048575 becomes -1.
            context.bkyf = (short)LastRow;
            if (!range.IsFrozen())
            {
                flag = true;
            }
            if (!range.IsWrapped())
            {
                flag2 = true;
            }
        }
        else
        {
            IsExtended = false;
            // A multi-cell range sets only one context limit and computes only one offset: the row
            // limit and start offset for a column span, otherwise the column limit and end offset.
            if (range.IsColumnSpan())
            {
                context.bkyf = (short)LastRow;
                flag = true;
            }
            else
            {
                context.bkye = LastColumn;
                flag2 = true;
            }
        }
        HasStartOffset = flag;
        HasEndOffset = flag2;
        if (flag)
        {
            // Offsets come from CellEditor.tom using context.akqf and the range's start or end
            // column and row.
            StartOffsetTicks = CellEditor.tom(context.akqf, range.StartColumn, range.StartRow);
        }
        else
        {
            StartOffsetTicks = -1L;
        }
        if (flag2)
        {
            EndOffsetTicks = CellEditor.tom(context.akqf, range.EndColumn, range.EndRow);
            // The early return skips the -1 assignment once the end offset has been computed.
            return;
        }
        EndOffsetTicks = -1L;
    }

    /// <summary>
    /// Each subclass applies its own layout to the given FormulaCell2 using the limits and offsets
    /// set by this constructor.
    /// </summary>
    internal abstract void ApplyLayout(FormulaCell2 cell);
}
