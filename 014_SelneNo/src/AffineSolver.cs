/*
 * Computes a 3x3 homogeneous matrix that maps one four-corner quad onto another, and computes the
 * X/Y bounding box of a point set. For each quad, ComputeAffineMatrix builds the matrix that takes
 * the unit square's corners to that quad's corners. It then multiplies the target matrix by the
 * adjugate of the source matrix, so a point goes from the source quad to the unit square and on to
 * the target quad. The adjugate can replace the inverse because it differs only by the determinant
 * as a scale factor, and homogeneous coordinates divide that out. A degenerate quad makes
 * SquareToQuad return null, and that null is passed straight back to the caller.
 */
using System;
using System.Collections.Generic;

[Tag]
internal static class AffineSolver
{
    /// <summary>
    /// Returns null when either quad is degenerate. When both quads are parallelograms, both
    /// factors have bottom row 0, 0, 1 up to scale, so the product is affine up to that scale.
    /// </summary>
    internal static double[,] ComputeAffineMatrix(DoublePoint3[] source,
                                                  DoublePoint3[] target)
    {
        double[,] sourceMatrix = SquareToQuad(source);
        double[,] targetMatrix = SquareToQuad(target);
        if (sourceMatrix == null || targetMatrix == null)
        {
            return null;
        }
        return Multiply(targetMatrix, Adjugate(sourceMatrix));
    }

    /// <summary>
    /// Seeds the extremes with Int32.MaxValue and Int32.MinValue, so an empty sequence leaves minX
    /// above maxX. Only X and Y are read. Example: the points (2,5) and (-1,3) give min (-1,3) and
    /// max (2,5).
    /// </summary>
    internal static void FindBounds(IEnumerable<DoublePoint3> points,
                                    out DoublePoint3 min,
                                    out DoublePoint3 max)
    {
        double minX = Int32.MaxValue;
        double maxX = Int32.MinValue;
        double x, y;
        double minY = Int32.MaxValue, maxY = Int32.MinValue;
        foreach (DoublePoint3 point in points)
        {
            x = point.GetX();
            y = point.GetY();
            if (x < minX) minX = x;
            if (x > maxX) maxX = x;
            if (y < minY) minY = y;
            if (y > maxY) maxY = y;
        }
        // Only an input that updated nothing can leave minX greater than maxX, so this check is
        // how empty input is rejected with ArgumentException.
        if (minX > maxX) throw new ArgumentException(StringDecoder.DecodeString(312671800));
        // The outputs use the two-argument DoublePoint3 constructor, built from X and Y alone.
        min = new DoublePoint3(minX, minY);
        max = new DoublePoint3(maxX, maxY);
    }

    /// <summary>
    /// Gives the 2x2 determinant of the matrix with rows (a, b) and (c, d). It is used for the
    /// adjugate's cofactors and for Cramer's rule in SquareToQuad.
    /// </summary>
    private static double Determinant(double a,
                                      double b,
                                      double c,
                                      double d)
    {
        return a * d - b * c;
    }

    /// <summary>
    /// Plain 3x3 product left * right. For column vectors the right matrix acts first, which is why
    /// ComputeAffineMatrix puts the source adjugate on the right.
    /// </summary>
    private static double[,] Multiply(double[,] left,
                                      double[,] right)
    {
        double[,] result = new double[3, 3];
        result[0, 0] = left[0, 0] * right[0, 0] + left[0, 1] * right[1, 0] + left[0, 2] * right[2, 0];
        result[0, 1] = left[0, 0] * right[0, 1] + left[0, 1] * right[1, 1] + left[0, 2] * right[2, 1];
        result[0, 2] = left[0, 0] * right[0, 2] + left[0, 1] * right[1, 2] + left[0, 2] * right[2, 2];
        result[1, 0] = left[1, 0] * right[0, 0] + left[1, 1] * right[1, 0] + left[1, 2] * right[2, 0];
        result[1, 1] = left[1, 0] * right[0, 1] + left[1, 1] * right[1, 1] + left[1, 2] * right[2, 1];
        result[1, 2] = left[1, 0] * right[0, 2] + left[1, 1] * right[1, 2] + left[1, 2] * right[2, 2];
        result[2, 0] = left[2, 0] * right[0, 0] + left[2, 1] * right[1, 0] + left[2, 2] * right[2, 0];
        result[2, 1] = left[2, 0] * right[0, 1] + left[2, 1] * right[1, 1] + left[2, 2] * right[2, 1];
        result[2, 2] = left[2, 0] * right[0, 2] + left[2, 1] * right[1, 2] + left[2, 2] * right[2, 2];
        return result;
    }

    /// <summary>
    /// Builds the transposed cofactor matrix. Each call's argument order already folds in the
    /// cofactor sign: entry [0,1] is a21*a02 - a22*a01, the cofactor of element [1,0].
    /// </summary>
    private static double[,] Adjugate(double[,] a)
    {
        double[,] adjugate = new double[3, 3];
        adjugate[0, 0] = Determinant(
                             a[1, 1], a[1, 2], a[2, 1], a[2, 2]);
        adjugate[0, 1] = Determinant(
                             a[2, 1], a[2, 2], a[0, 1], a[0, 2]);
        adjugate[0, 2] = Determinant(
                             a[0, 1], a[0, 2], a[1, 1], a[1, 2]);
        adjugate[1, 0] = Determinant(
                             a[1, 2], a[1, 0], a[2, 2], a[2, 0]);
        adjugate[1, 1] = Determinant(
                             a[2, 2], a[2, 0], a[0, 2], a[0, 0]);
        adjugate[1, 2] = Determinant(
                             a[0, 2], a[0, 0], a[1, 2], a[1, 0]);
        adjugate[2, 0] = Determinant(
                             a[1, 0], a[1, 1], a[2, 0], a[2, 1]);
        adjugate[2, 1] = Determinant(
                             a[2, 0], a[2, 1], a[0, 0], a[0, 1]);
        adjugate[2, 2] = Determinant(
                             a[0, 0], a[0, 1], a[1, 0], a[1, 1]);
        return adjugate;
    }

    /// <summary>
    /// Corners are read in order as the images of the unit-square points (0,0), (1,0), (1,1) and
    /// (0,1). The array must hold at least four points.
    /// </summary>
    private static double[,] SquareToQuad(DoublePoint3[] corners)
    {
        double[,] matrix = new double[3, 3];
        // sumX and sumY are zero exactly when corners 0 and 2 share a midpoint with corners 1 and
        // 3, which means the quad is a parallelogram. 1e-13 is the tolerance for that test.
        double sumX = corners[0].GetX() - corners[1].GetX() + corners[2].GetX() - corners[3].GetX();
        double sumY = corners[0].GetY() - corners[1].GetY() + corners[2].GetY() - corners[3].GetY();
        if ((-1e-13 < sumX && sumX < 1e-13) &&
            (-1e-13 < sumY && sumY < 1e-13))
        {
            // Affine case: the columns are the edge from corner 0 to 1, the edge from corner 1 to
            // 2, and corner 0 as translation. The unit square itself yields the identity.
            matrix[0, 0] = corners[1].GetX() - corners[0].GetX();
            matrix[0, 1] = corners[2].GetX() - corners[1].GetX();
            matrix[0, 2] = corners[0].GetX();
            matrix[1, 0] = corners[1].GetY() - corners[0].GetY();
            matrix[1, 1] = corners[2].GetY() - corners[1].GetY();
            matrix[1, 2] = corners[0].GetY();
            matrix[2, 0] = 0d;
            matrix[2, 1] = 0d;
            matrix[2, 2] = 1d;
        }
        else
        {
            // Projective case: the perspective terms g = [2,0] and h = [2,1] solve g*dx1 + h*dx2 =
            // sumX and g*dy1 + h*dy2 = sumY by Cramer's rule.
            double det;
            double dx1 = corners[1].GetX() - corners[2].GetX();
            double dx2 = corners[3].GetX() - corners[2].GetX();
            double dy1 = corners[1].GetY() - corners[2].GetY();
            double dy2 = corners[3].GetY() - corners[2].GetY();
            det = Determinant(dx1, dx2, dy1, dy2);
            // A near-zero determinant means the vectors from corner 2 to corners 1 and 3 are
            // parallel, so g and h have no unique solution. Returning null here makes
            // ComputeAffineMatrix return null too.
            if (Math.Abs(det) < 1e-13)
            {
                return null;
            }
            matrix[2, 0] = Determinant(sumX, dx2, sumY, dy2) / det;
            matrix[2, 1] = Determinant(dx1, sumX, dy1, sumY) / det;
            matrix[2, 2] = 1d;
            // Scaling corners 1 and 3 by (1 + g) and (1 + h) cancels the divide by w = g*u + h*v +
            // 1. For example, at (u, v) = (1, 0) the result is exactly corner 1.
            matrix[0, 0] = corners[1].GetX() - corners[0].GetX() + matrix[2, 0] * corners[1].GetX();
            matrix[0, 1] = corners[3].GetX() - corners[0].GetX() + matrix[2, 1] * corners[3].GetX();
            matrix[0, 2] = corners[0].GetX();
            matrix[1, 0] = corners[1].GetY() - corners[0].GetY() + matrix[2, 0] * corners[1].GetY();
            matrix[1, 1] = corners[3].GetY() - corners[0].GetY() + matrix[2, 1] * corners[3].GetY();
            matrix[1, 2] = corners[0].GetY();
        }
        return matrix;
    }
}
