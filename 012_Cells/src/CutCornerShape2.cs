/*
 * Builds a five-point polygon outline for a rectangle with one corner clipped, picking the corner
 * from ShapeSettings.ShapeKind, and narrows the text area before the base class draws the text.
 * Each cut runs 20% of the width along one edge and 20% of the height along the other.
 */
using System.Drawing.Drawing2D;
using System.Drawing;

internal sealed class CutCornerShape2 : ShapeBase3
{
    internal override GraphicsPath CreatePath(RectangleF bounds)
    {
        System.Drawing.PointF[] points = null;
        float x = bounds.X;
        float y = bounds.Y;
        float w = bounds.Width;
        float h = bounds.Height;
        // Kinds 1 to 4 clip the top-left, bottom-left, bottom-right and top-right corners in that
        // order; for example, bounds (0,0,100,50) with kind 1 give (20,0), (100,0), (100,50),
        // (0,50), (0,10).
        switch (ShapeSettings.ShapeKind)
        {
            case 1:
            {
                points = new System.Drawing.PointF[5]
                {
                    new System.Drawing.PointF(x + 0.2f * w, y),
                    new System.Drawing.PointF(x + w, y),
                    new System.Drawing.PointF(x + w, y + h),
                    new System.Drawing.PointF(x, y + h),
                    new System.Drawing.PointF(x, y + 0.2f * h)
                };

                break;
            }

            case 2:
            {
                points = new System.Drawing.PointF[5]
                {
                    new System.Drawing.PointF(x, y),
                    new System.Drawing.PointF(x + w, y),
                    new System.Drawing.PointF(x + w, y + h),
                    new System.Drawing.PointF(x + 0.2f * w, y + h),
                    new System.Drawing.PointF(x, y + 0.8f * h)
                };
                break;
            }

            case 3:
            {
                points = new System.Drawing.PointF[5]
                {
                    new System.Drawing.PointF(x, y),
                    new System.Drawing.PointF(x + w, y),
                    new System.Drawing.PointF(x + w, y + 0.8f * h),
                    new System.Drawing.PointF(x + 0.8f * w, y + h),
                    new System.Drawing.PointF(x, y + h)
                };

                break;
            }

            case 4:
            {
                points = new System.Drawing.PointF[5]
                {
                    new System.Drawing.PointF(x, y),
                    new System.Drawing.PointF(x + 0.8f * w, y),
                    new System.Drawing.PointF(x + w, y + 0.2f * h),
                    new System.Drawing.PointF(x + w, y + h),
                    new System.Drawing.PointF(x, y + h)
                };

                break;
            }

            default:
            {
                points = new System.Drawing.PointF[5];

                break;
            }
        }

        // AddPolygon closes the figure back to the first point, and for kind 1 that closing edge
        // is the diagonal cut.
        GraphicsPath path = new GraphicsPath();
        path.AddPolygon(points);
        return path;
    }

    internal override void DrawText(RectangleF bounds)
    {
        bounds = GetTextBounds(bounds);
        base.DrawText(bounds);
    }

    /// <summary>
    /// Drops the top 20% of the height and keeps the full width for every shape kind, so
    /// (0,0,100,50) becomes (0,10,100,40).
    /// </summary>
    private RectangleF GetTextBounds(RectangleF bounds)
    {
        float x = bounds.X;
        float y = bounds.Y + bounds.Height * 0.2f;
        return new RectangleF(x, y, bounds.Width, bounds.Height * 0.8f);
    }
}
