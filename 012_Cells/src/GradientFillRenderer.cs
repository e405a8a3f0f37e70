/*
 * Draws a block-arc shape for a canvas element. RenderBorders picks two adjustment values from the
 * shape's measurer and builds a ShapeGeometry3 from the class's static vertex, command, segment
 * and handle tables plus those values. It then draws the geometry with the shape's border, layout
 * and rotation settings. The graphics state is saved before antialiasing is switched on and
 * restored after drawing. The adjustment values live in a field, so a later call with no
 * adjustments reuses the last values.
 */
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class GradientFillRenderer : ShapeBase2
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Point[] vertices = new Point[4]
    {
      new Point(21600, 21600),
      new Point(2, 11),
      new Point(8, 17),
      new Point(15, 21600)
    };

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly ushort[] pathCommands = new ushort[2]
    {
      (ushort) 4,
      (ushort) 140
    };

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Point[] handlePoints = new Point[4]
    {
      new Point(10800, 10800),
      new Point(10800, 2700),
      new Point(10800, 10800),
      new Point(10800, 10800)
    };

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly SegmentType[] segments = new SegmentType[2]
    {
      new SegmentType(true, false, new ezg(0, 0), new ezg(10800, 8280)),
      new SegmentType(true, false, new ezg(0, 8280), new ezg(10800, 8280))
    };

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int[] adjustValues = new int[2]{ 11796480, 5400 };

    internal GradientFillRenderer(Canvas canvas, float left, float top, ElementContext context)
      : base(canvas, left, top, context)
    {
    }

    internal override void RenderBorders()
    {
        // Shape bounds are truncated to whole units before use.
        int convert1 = (int)Shape.X();
        int convert2 = (int)Shape.Y();
        int convert3 = (int)Shape.Width();
        int convert4 = (int)Shape.Height();
        RectangleF rect = new RectangleF((float)convert1, (float)convert2, (float)convert3, (float)convert4);
        GraphicsState gs = this.bird.lpx();
        this.bird.lpn(SmoothingMode.AntiAlias, true);
        int num1 = 0;
        int num2 = 0;
        if (Shape.measurer.amgj.Count > 0)
        {
            // Entries are matched by their aygn() id: 327 sets the first value and 328 the second,
            // with the other value left at its default. The pair (327, 329) sets only the first,
            // and the pair (328, 329) takes the second from the first entry. Any unmatched id or
            // pair leaves both at 0, and three or more entries restore the defaults.
            switch (Shape.measurer.amgj.Count)
            {
                case 1:
                    if (((ShapeAdjustment)Shape.measurer.amgj[0]).aygn() == (short)327)
                    {
                        num1 = System.Convert.ToInt32(((ShapeAdjustment)Shape.measurer.amgj[0]).aygm());
                        num2 = 5400;
                        break;
                    }
                    if (((ShapeAdjustment)Shape.measurer.amgj[0]).aygn() == (short)328)
                    {
                        num1 = 11796480;
                        num2 = System.Convert.ToInt32(((ShapeAdjustment)Shape.measurer.amgj[0]).aygm());
                        break;
                    }
                    break;
                case 2:
                    if (((ShapeAdjustment)Shape.measurer.amgj[0]).aygn() == (short)327 && ((ShapeAdjustment)Shape.measurer.amgj[1]).aygn() == (short)328)
                    {
                        num1 = System.Convert.ToInt32(((ShapeAdjustment)Shape.measurer.amgj[0]).aygm());
                        num2 = System.Convert.ToInt32(((ShapeAdjustment)Shape.measurer.amgj[1]).aygm());
                        break;
                    }
                    if (((ShapeAdjustment)Shape.measurer.amgj[0]).aygn() == (short)327 && ((ShapeAdjustment)Shape.measurer.amgj[1]).aygn() == (short)329)
                    {
                        num1 = System.Convert.ToInt32(((ShapeAdjustment)Shape.measurer.amgj[0]).aygm());
                        num2 = 5400;
                        break;
                    }
                    if (((ShapeAdjustment)Shape.measurer.amgj[0]).aygn() == (short)328 && ((ShapeAdjustment)Shape.measurer.amgj[1]).aygn() == (short)329)
                    {
                        num1 = 11796480;
                        num2 = System.Convert.ToInt32(((ShapeAdjustment)Shape.measurer.amgj[0]).aygm());
                        break;
                    }
                    break;
                default:
                    num1 = 11796480;
                    num2 = 5400;
                    break;
            }
            this.adjustValues = new int[2] { num1, num2 };
        }
        ShapeGeometry3 geometry = new ShapeGeometry3(GradientFillRenderer.vertices, GradientFillRenderer.pathCommands, GradientFillRenderer.segments, this.adjustValues, (Guide[])null, 21600, 21600, int.MinValue, int.MinValue, GradientFillRenderer.handlePoints);
        // When arxc() holds, the layout is set to white through arwz before the drawing reads
        // arxa().
        if (Shape.Layout().arxc())
            Shape.Layout().arwz(Color.White);
        ShapeDrawing drawing = new ShapeDrawing(ShapeKind5.BlockArc, convert1, convert2, convert3, convert4, Shape.Border().nzp(), Shape.Border().nzt(), Shape.Layout().arxa(), geometry);
        drawing.uet((float)Shape.Angle());
        drawing.uet(this.bird, Shape, rect);
        // Restores the state saved at the start, which undoes the antialias setting.
        this.bird.lpn(gs);
    }
}
