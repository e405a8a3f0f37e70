/*
 * Keeps a bounding rectangle, a start angle and a sweep angle, and its DrawWithPen override
 * outlines a pie from them with GDI+.
 */
using Aspose.PSD;
using Aspose.PSD.Extensions;

/// <summary>
/// Class PieShape.
/// Draws a pie shape with a pen.
/// </summary>
internal sealed class PieShape : PenRenderer
{
    private RectangleF bounds;
    private float startAngle;
    private float sweepAngle;

    public RectangleF GetBounds()
    {
        return this.bounds;
    }
    public void SetBounds(RectangleF value)
    {
        this.bounds = value;
    }

    public float GetStartAngle()
    {
        return this.startAngle;
    }
    public void SetStartAngle(float value)
    {
        this.startAngle = value;
    }

    public float GetSweepAngle()
    {
        return this.sweepAngle;
    }
    public void SetSweepAngle(float value)
    {
        this.sweepAngle = value;
    }

    protected override void DrawWithPen(RasterImage img, System.Drawing.Bitmap bmp, System.Drawing.Graphics gr, System.Drawing.Pen pen)
    {
        // DrawPie takes angles in degrees clockwise from the x-axis, so start 0 with sweep 90
        // outlines the lower-right quarter.
        gr.DrawPie(pen, this.bounds.ToGdiRectangle(), this.startAngle, this.sweepAngle);
    }
}
