/*
 * Builds an affine matrix that scales and rotates about a given center, taking the scale and
 * rotation from a bounds source.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class MatrixFactory
{
    internal static AffineMatrix BuildRotationAboutPoint(IBoundsSource bounds, PointF center)
    {
        var matrix = new AffineMatrix();
        // With Append each step applies after the previous one: move the center to the origin,
        // scale, rotate, then move back, so the center maps to itself.
        matrix.Translate(-center.X, -center.Y, MatrixOrder.Append);
        matrix.Scale((float)bounds.GetScaleX(), (float)bounds.GetScaleY(), MatrixOrder.Append);
        matrix.Rotate((float)MathUtil.ToDegrees(bounds.GetRotation()), MatrixOrder.Append);
        matrix.Translate(center.X, center.Y, MatrixOrder.Append);
        return matrix;
    }

}
