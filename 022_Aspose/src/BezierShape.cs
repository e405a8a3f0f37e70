using Aspose.PSD;
using Aspose.PSD.Extensions;
/// <summary>
/// Represents bezier points for a certain shape
/// </summary>
internal sealed class BezierShape : PenRenderer
{
    private PointF ltp;

    private PointF ltq;

    private PointF ltr;

    private PointF lts;

    /// <summary>
    /// Gets first point value.
    /// </summary>
    public PointF GetStartPoint()
    {
        return this.ltp;
    }

    public void SetStartPoint(PointF value)
    {
        this.ltp = value;
    }


    /// <summary>
    /// Gets second point value.
    /// </summary>
    public PointF GetEndPoint()
    {
        return this.ltq;
    }

    public void SetEndPoint(PointF value)
    {
        this.ltq = value;
    }


    /// <summary>
    /// Gets third point value.
    /// </summary>
    public PointF GetControlPoint1()
    {
        return this.ltr;
    }

    public void SetControlPoint1(PointF value)
    {
        this.ltr = value;
    }


    /// <summary>
    /// Gets fourth point value.
    /// </summary>
    public PointF GetControlPoint2()
    {
        return this.lts;
    }

    public void SetControlPoint2(PointF value)
    {
        this.lts = value;
    }

    /// <summary>
    /// Draws the bezier curve with the specified pen.
    /// </summary>
    protected override void DrawWithPen(RasterImage image, System.Drawing.Bitmap bmp, System.Drawing.Graphics gr, System.Drawing.Pen pn)
    {
        // DrawBezier takes start, control 1, control 2, end, in that order, so the end point goes
        // last.
        gr.DrawBezier(pn, ltp.ToGdiPoint(), ltr.ToGdiPoint(), lts.ToGdiPoint(), ltq.ToGdiPoint());
    }
}
