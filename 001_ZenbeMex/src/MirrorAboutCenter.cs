/*
 * Moves the points that lie right of the horizontal center of a shape's bounds. ApplyMirror
 * measures the bounds, stops when MathUtil.adyg holds for the width and x, and otherwise walks the
 * shape's path with a visitor. The visitor replaces arc and point-list points whose X is strictly
 * greater than the center. Points on or left of the center, and figure visits, are left as they
 * are.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

/// <summary>
/// Shifts the points right of the horizontal center of the drawing bounds.
/// </summary>
internal sealed class MirrorAboutCenter : IPathVisitor
{
    private readonly float centerX;
    private readonly TransformMatrix mirrorTransform;

    private MirrorAboutCenter(float mirroringCoordX, RectangleF clipBounds)
    {
        // For example, bounds at X=10 with Width=40 give centerX=30.
        centerX = clipBounds.X + (clipBounds.Width / 2);

        mirrorTransform = new TransformMatrix();
        // The transform is built from x minus the bounds width, appended to the matrix. With x=50
        // and width 40, cdov gets 10 and 0.
        mirrorTransform.cdov(mirroringCoordX - clipBounds.Width, 0, MatrixOrder.Append);
    }

    /// <summary>
    /// Applies the transformation to the shape's path.
    /// </summary>
    public static void ApplyMirror(Shape2 shape, float x)
    {
        BoundsCalculator boundsCalculator = new BoundsCalculator();

        RectangleF clipBounds = boundsCalculator.ejfk((DrawingElement)shape);

        if (MathUtil.adyg(clipBounds.Width, x))
        {
            return;
        }

        MirrorAboutCenter newMirrorVisitor = new MirrorAboutCenter(x, clipBounds);

        // The visitor only rewrites points. Returning true from each visit method lets the walk
        // continue.
        shape.ciov().cmcr(newMirrorVisitor);
    }

    #region IPathVisitor Members

    bool IPathVisitor.acgc(ArcSegment r)
    {
        // All four points of the arc are mapped one by one through MirrorPoint.
        r.ddcg(this.MirrorPoint(r.ddcg()));
        r.ddci(this.MirrorPoint(r.ddci()));
        r.ddck(this.MirrorPoint(r.ddck()));
        r.ddcl(this.MirrorPoint(r.ddcl()));

        return true;
    }

    bool IPathVisitor.acgc(PathFigure r)
    {
        return true;
    }

    bool IPathVisitor.acgd(PathFigure r)
    {
        return true;
    }

    bool IPathVisitor.acgc(FirstDeclaration r)
    {
        for (int i = 0; i < r.dmlr().dkoq(); i++)
        {
            r.dmlr()[i] = this.MirrorPoint(r.dmlr()[i]);
        }

        return true;
    }

    #endregion

    /// <summary>
    /// Transforms the point if it lies right of the center line.
    /// </summary>
    private PointF MirrorPoint(PointF point)
    {
        // A point exactly on the center line is left unchanged. With centerX=30, X=30 stays and
        // X=31 is transformed.
        if (!(point.X > centerX))
        {
            return point;
        }

        return this.mirrorTransform.cdov(point);
    }
}
