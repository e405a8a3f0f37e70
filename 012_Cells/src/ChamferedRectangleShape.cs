/// <summary>
/// Builds a rectangle with one corner cut off, as a five-point polygon. RenderContext.rki picks the
/// corner: 1 cuts top-left, 2 bottom-left, 3 bottom-right and 4 top-right, with each cut reaching
/// 20% of the width and 20% of the height from that corner. For bounds (0,0,100,50), case 1 gives
/// (20,0), (100,0), (100,50), (0,50), (0,10). Any other value leaves all five points at their
/// default (0,0), which gives an empty polygon. DrawShape first shrinks the bounds from the top,
/// moving the top edge down by 20% of the height and keeping 80% of it, so (0,0,100,50) becomes
/// (0,10,100,40).
/// </summary>
sealed internal class ChamferedRectangleShape : ShapeBase2
{
    internal override System.Drawing.Drawing2D.GraphicsPath CreateShapePath(System.Drawing.RectangleF bounds)
    {
        float x = bounds.X, y = bounds.Y, width = bounds.Width, height = bounds.Height;
        System.Drawing.PointF[] array = new System.Drawing.PointF[5];
        switch ((int)RenderContext.rki)
        {
            case 1:
                array[0] = new System.Drawing.PointF(x + 0.2f * width, y);
                array[1] = new System.Drawing.PointF(x + width, y);
                array[2] = new System.Drawing.PointF(x + width, y + height);
                array[3] = new System.Drawing.PointF(x, y + height);
                array[4] = new System.Drawing.PointF(x, y + 0.2f * height);
                break;
            case 2:
                array[0] = new System.Drawing.PointF(x, y);
                array[1] = new System.Drawing.PointF(x + width, y);
                array[2] = new System.Drawing.PointF(x + width, y + height);
                array[3] = new System.Drawing.PointF(x + 0.2f * width, y + height);
                array[4] = new System.Drawing.PointF(x, y + 0.8f * height);
                break;
            case 3:
                array[0] = new System.Drawing.PointF(x, y);
                array[1] = new System.Drawing.PointF(x + width, y);
                array[2] = new System.Drawing.PointF(x + width, y + 0.8f * height);
                array[3] = new System.Drawing.PointF(x + 0.8f * width, y + height);
                array[4] = new System.Drawing.PointF(x, y + height);
                break;
            case 4:
                array[0] = new System.Drawing.PointF(x, y);
                array[1] = new System.Drawing.PointF(x + 0.8f * width, y);
                array[2] = new System.Drawing.PointF(x + width, y + 0.2f * height);
                array[3] = new System.Drawing.PointF(x + width, y + height);
                array[4] = new System.Drawing.PointF(x, y + height);
                break;
            default:
                break;
        }
        var graphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
        graphicsPath.AddPolygon(array);
        return graphicsPath;
    }

    internal override void DrawShape(System.Drawing.RectangleF bounds)
    {
        base.DrawShape(this.GetShapeBounds(bounds));
    }

    private System.Drawing.RectangleF GetShapeBounds(System.Drawing.RectangleF bounds)
    {
        float x = bounds.X;
        float y = bounds.Y + bounds.Height * 0.2f;
        return new System.Drawing.RectangleF(x, y, bounds.Width, bounds.Height * 0.8f);
    }
}
