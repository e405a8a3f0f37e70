/*
 * Builds a rotation about the top-left point that follows the angle of the top-left to top-right
 * edge. A level edge that runs rightward, or an edge of zero length, gives the identity matrix.
 */
using System;
using SelneNo;
using SelneNo.Extensions;

internal sealed class MatrixFactory
{
    public static System.Drawing.Drawing2D.Matrix CreateRotationMatrix(PointF pointLT, PointF pointRT, PointF pointLB)
    {
        var matrix = new System.Drawing.Drawing2D.Matrix();
        if (!(pointLT.X < pointRT.X) || pointLT.Y != pointRT.Y)
        {
            double distanceRT = GeometryHelper3.Distance(pointLT, pointRT);
            double distanceLB = GeometryHelper3.Distance(pointLT, pointLB);
            if (distanceRT > 0.0 && distanceLB > 0.0)
            {
                // Asin covers only -90..90 degrees, so a top-right point left of top-left is
                // mirrored. For LT (0,0) and RT (-10,0), asin gives 0, then the angle becomes pi,
                // which is 180 degrees.
                double angle = Math.Asin((pointRT.Y - pointLT.Y) / distanceRT);
                if (pointRT.X < pointLT.X)
                {
                    angle = Math.PI - angle;
                }
                matrix.RotateAt((float) GeometryHelper3.ToDegrees(angle), pointLT.ToGdiPoint());
            }
        }
        return matrix;
    }
}
