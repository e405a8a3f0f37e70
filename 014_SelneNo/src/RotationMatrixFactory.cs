/*
 * Builds a Matrix that rotates about position by the angle of the vector from position to topLeft.
 * It returns a new, unrotated Matrix when no angle can be taken.
 */
using SelneNo;
using SelneNo.Extensions;
using System;

internal sealed class RotationMatrixFactory
{
    public RotationMatrixFactory()
    {
    }

    public static System.Drawing.Drawing2D.Matrix CreateRotationMatrix(PointF position, PointF topLeft, PointF bottomLeft)
    {
        var output = new System.Drawing.Drawing2D.Matrix();
        // Rotation is skipped only when topLeft lies to the right of position on the same Y, which
        // is a zero angle anyway.
        if (!(position.X < topLeft.X) || position.Y != topLeft.Y)
        {
            var lengthY0 = GeometryMath.Distance(position, topLeft);
            var lengthY1 = GeometryMath.Distance(position, bottomLeft);
            // bottomLeft only has to differ from position; it does not affect the angle.
            if (lengthY0 > 0 && lengthY1 > 0)
            {
                // Asin gives −π/2..π/2, so a topLeft to the left of position is mirrored to π
                // minus that. For example, topLeft directly left on the same Y gives π, a half
                // turn.
                var radians = Math.Asin((topLeft.Y - position.Y) / lengthY0);
                if (topLeft.X < position.X)
                {
                    radians = Math.PI - radians;
                }

                output.RotateAt((float)GeometryMath.RadiansToDegrees(radians), position.ToGdiPoint());
            }
        }

        return output;
    }
}
