/*
 * Keeps the drawing state of a canvas: the current pen, fill brush, font, override color and a
 * separately stored matrix, and returns them through the base class's overridden getters. The pen
 * and brush setters also push the chosen object into base.ktc, so both copies stay in step. Font
 * and color live only here. AppendCanvas and RestoreCanvas move ksz down into a new nested
 * GarmenixCanvas and back up again, and FlushPath and AddPointMarker add their output to whichever
 * canvas ksz holds at the time.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd;
using Aspose.Rendering;

/// <summary>
/// Provides abstraction of graphics renderer.
/// </summary>
internal sealed class GraphicsContext2 : ExtendedCanvas
{
    private BrushBase fillBrush;
    private TextFontMetrics textFont;
    private StrokeStyle strokePen;
    private AffineMatrix2 transform;
    private int colorArgb;

    public GraphicsContext2()
        : base(new PassThroughProvider())
    {
        // ktc has to exist before use, because the pen, brush and path methods below all read or
        // write it.
        base.ktc = new DefaultTransformSource(null);
    }

    public AffineMatrix2 GetTransform()
    {
        return this.ktg().armd();
    }

    /// <summary>
    /// These transform methods act on the matrix returned by ktg(), not on the transform field used
    /// by SetTransformField and ApplyMatrixOrder.
    /// </summary>
    public void SetTransformScale(float x, float y, bool append)
    {
        this.ktg().tqs(x, y, append);
    }

    public void SetTransformRotate(float x, float y, bool append)
    {
        this.ktg().tqt(x, y, append);
    }

    public void SetTransform(AffineMatrix2 matrix)
    {
        this.ktg().tqs(matrix);
    }

    public void SetStrokePen(StrokeStyle pen)
    {
        // A null pen falls back to a new StrokeStyle of RgbColor.ahap, so GetPen returns null only
        // before the first call here.
        strokePen = pen ?? new StrokeStyle(RgbColor.ahap);
        base.ktc.tqn = strokePen;
    }

    public void SetFillBrush(BrushBase brush)
    {
        fillBrush = brush ?? new SolidFillBrush(RgbColor.ahfo);
        base.ktc.tqo = fillBrush;
    }

    public BrushBase GetFillBrush()
    {
        return fillBrush;
    }

    public void SetTextFont(TextFontMetrics font)
    {
        textFont = font ?? new TextFontMetrics(16.0F, GdiConversions.FromDrawingFontStyle(FontStyle.Regular), new FontInfo());
    }

    public void SetTransformField(AffineMatrix2 matrix)
    {
        transform = matrix;
    }

    public void ApplyMatrixOrder(float x, float y, bool append)
    {
        transform.alrz(x, y, append ? System.Drawing.Drawing2D.MatrixOrder.Append : System.Drawing.Drawing2D.MatrixOrder.Prepend);
    }

    public AffineMatrix2 GetTransformField()
    {
        return transform;
    }

    public void SetColorArgb(int argb)
    {
        colorArgb = argb;
    }

    public void AppendCanvas(AffineMatrix2 matrix)
    {
        // The new canvas is added as a child of the current one and given the passed matrix and
        // then the current canvas's aqia() value before it becomes current, so later drawing lands
        // inside it.
        GarmenixCanvas canvas = new GarmenixCanvas();
        ksz.jpy(canvas);
        canvas.nui(matrix);
        canvas.nui(ksz.aqia());
        ksz = canvas;
    }

    public void RestoreCanvas()
    {
        GarmenixCanvas canvas = ksz.avpv() as GarmenixCanvas;
        // The current canvas is left as it is when its parent is not a GarmenixCanvas or is ktb,
        // so popping never moves to ktb.
        if (canvas != null && canvas != ktb)
        {
            ksz = canvas;
        }
    }

    internal void FlushPath()
    {
        // The pending path goes to the current canvas and is then cleared, so the next path starts
        // empty.
        ksz.nuj(base.ktc.arlr());
        base.ktc.tqs((GarmenixPath)null);
    }

    public override StrokeStyle GetPen()
    {
        return strokePen;
    }

    public override StrokeStyle GetStrokePenAlias()
    {
        return strokePen;
    }

    public override BrushBase GetBrush()
    {
        return fillBrush;
    }

    public override TextFontMetrics GetFont()
    {
        return textFont;
    }

    public override RgbColor GetColorOverride()
    {
        return new RgbColor(colorArgb);
    }

    public void AddPointMarker(PointF point)
    {
        // The point is drawn as a one-unit segment running right from it, using the current pen.
        var path = GarmenixPath.aoqx(GdiConversions.FromDrawingPointF(point), GdiConversions.FromDrawingPointF(new PointF(point.X + 1.0F, point.Y)));
        path.abra(this.GetPen());
        path.abra(path.abra().Brush());
        ksz.jpy(path);
    }
}
