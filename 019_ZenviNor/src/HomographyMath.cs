/*
 * Computes a 3x3 projective mapping between two four-point quadrangles, and the bounding box of a
 * set of points. ComputeMapping uses SquareToQuad to build, for each quadrangle, a matrix that
 * takes the unit square corners (0,0), (1,0), (1,1), (0,1) to its points in order. It then
 * multiplies the destination matrix by the adjugate of the source matrix, so the result maps
 * source to destination. A degenerate quadrangle makes SquareToQuad return null, and
 * ComputeMapping then returns null too.
 */
using System;
using System.Collections.Generic;
using System.Numerics;

[StringValue]
internal static class HomographyMath
{
    internal static double[,] ComputeMapping(PointD[] sourceQuadrangle, PointD[] destinationQuadrangle)
    {
        double[,] src = SquareToQuad(sourceQuadrangle);
        double[,] targ = SquareToQuad(destinationQuadrangle);

        // The adjugate equals the determinant times the inverse, and a projective matrix only
        // matters up to scale. So the adjugate stands in for the inverse and no division is
        // needed.
        return src == null || targ == null ? null : Multiply(targ, Adjugate(src));
    }

    /// <summary>
    /// Returns the axis-aligned box of the points. An empty sequence leaves min_x above max_x,
    /// which throws ArgumentException.
    /// </summary>
    internal static void GetBounds(System.Collections.Generic.IEnumerable<PointD> points, out PointD topLeft, out PointD bottomRight)
    {
        double min_x = int.MaxValue;
        double max_x = int.MinValue;
        double x;
        double min_y = int.MaxValue;
        double max_y = int.MinValue;
        double y;
        foreach (PointD p in points)
        {
            x = p.GetX(); y = p.GetY();
            if (x < min_x) min_x = x;
            if (x > max_x) max_x = x;
            if (y < min_y) min_y = y;
            if (y > max_y) max_y = y;
        }
        if (min_x > max_x)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923663490));
        }
        topLeft = new PointD(min_x, min_y);
        bottomRight = new PointD(max_x, max_y);
    }

    private static double Determinant(double d11, double d12, double d21, double d22)
    {
        return d11 * d22 - d12 * d21;
    }

    /// <summary>
    /// This is the plain 3x3 product m1 * m2, so when applied to a column vector, m2 acts first.
    /// </summary>
    private static double[,] Multiply(double[,] m1, double[,] m2)
    {
        double[,] res = new double[3, 3];

        res[0, 0] = m1[0, 0] * m2[0, 0] + m1[0, 1] * m2[1, 0] + m1[0, 2] * m2[2, 0];
        res[0, 1] = m1[0, 0] * m2[0, 1] + m1[0, 1] * m2[1, 1] + m1[0, 2] * m2[2, 1];
        res[0, 2] = m1[0, 0] * m2[0, 2] + m1[0, 1] * m2[1, 2] + m1[0, 2] * m2[2, 2];
        res[1, 0] = m1[1, 0] * m2[0, 0] + m1[1, 1] * m2[1, 0] + m1[1, 2] * m2[2, 0];
        res[1, 1] = m1[1, 0] * m2[0, 1] + m1[1, 1] * m2[1, 1] + m1[1, 2] * m2[2, 1];
        res[1, 2] = m1[1, 0] * m2[0, 2] + m1[1, 1] * m2[1, 2] + m1[1, 2] * m2[2, 2];
        res[2, 0] = m1[2, 0] * m2[0, 0] + m1[2, 1] * m2[1, 0] + m1[2, 2] * m2[2, 0];
        res[2, 1] = m1[2, 0] * m2[0, 1] + m1[2, 1] * m2[1, 1] + m1[2, 2] * m2[2, 1];
        res[2, 2] = m1[2, 0] * m2[0, 2] + m1[2, 1] * m2[1, 2] + m1[2, 2] * m2[2, 2];

        return res;
    }

    /// <summary>
    /// Each entry is the cofactor of the transposed position. The cyclic index order in each
    /// Determinant call supplies the cofactor sign, so no negations are needed.
    /// </summary>
    private static double[,] Adjugate(double[,] src)
    {
        double[,] adj = new double[3, 3];

        //// compute algebraic additions (adjugate matrix)
        adj[0, 0] = Determinant(src[1, 1], src[1, 2], src[2, 1], src[2, 2]);
        adj[1, 0] = Determinant(src[1, 2], src[1, 0], src[2, 2], src[2, 0]);
        adj[2, 0] = Determinant(src[1, 0], src[1, 1], src[2, 0], src[2, 1]);
        adj[0, 1] = Determinant(src[2, 1], src[2, 2], src[0, 1], src[0, 2]);
        adj[1, 1] = Determinant(src[2, 2], src[2, 0], src[0, 2], src[0, 0]);
        adj[2, 1] = Determinant(src[2, 0], src[2, 1], src[0, 0], src[0, 1]);
        adj[0, 2] = Determinant(src[0, 1], src[0, 2], src[1, 1], src[1, 2]);
        adj[1, 2] = Determinant(src[0, 2], src[0, 0], src[1, 2], src[1, 0]);
        adj[2, 2] = Determinant(src[0, 0], src[0, 1], src[1, 0], src[1, 1]);

        return adj;
    }

    private static double[,] SquareToQuad(PointD[] q)
    {
        var matrix = new double[3, 3];

        // dx0 and dy0 are zero exactly when q[0] - q[1] + q[2] - q[3] = 0, which means the
        // quadrangle is a parallelogram and the affine branch applies. Example: the unit square
        // gives 0 - 1 + 1 - 0 = 0 for x and 0 for y, and the affine branch then produces the
        // identity matrix.
        var dx0 = q[0].GetX() - q[1].GetX() + q[2].GetX() - q[3].GetX();
        var dy0 = q[0].GetY() - q[1].GetY() + q[2].GetY() - q[3].GetY();

        const double epsilon = 0.0000000000001;

        if (dx0 < epsilon && dx0 > -epsilon && dy0 < epsilon && dy0 > -epsilon)
        {
            // affine
            matrix[0, 0] = q[1].GetX() - q[0].GetX();
            matrix[0, 1] = q[2].GetX() - q[1].GetX();
            matrix[0, 2] = q[0].GetX();
            matrix[1, 0] = q[1].GetY() - q[0].GetY();
            matrix[1, 1] = q[2].GetY() - q[1].GetY();
            matrix[1, 2] = q[0].GetY();
            matrix[2, 0] = 0.0f;
            matrix[2, 1] = 0.0f;
            matrix[2, 2] = 1.0f;
        }
        else
        {
            var dx3 = q[1].GetX() - q[2].GetX();
            var dx4 = q[3].GetX() - q[2].GetX();
            var dy3 = q[1].GetY() - q[2].GetY();
            var dy4 = q[3].GetY() - q[2].GetY();

            // A near-zero determinant means the edge vectors (dx3, dy3) and (dx4, dy4) are
            // parallel, so no projective matrix exists and null is returned.
            var denominator = Determinant(dx3, dx4, dy3, dy4);

            if (Math.Abs(denominator) < epsilon)
            {
                return null;
            }

            // These two terms form the bottom (perspective) row. The top two rows then add these
            // terms times the coordinates of q[1] and q[3].
            matrix[2, 0] = Determinant(dx0, dx4, dy0, dy4) / denominator;
            matrix[2, 1] = Determinant(dx3, dx0, dy3, dy0) / denominator;
            matrix[2, 2] = 1.0f;
            matrix[0, 0] = q[1].GetX() - q[0].GetX() + matrix[2, 0] * q[1].GetX();
            matrix[0, 1] = q[3].GetX() - q[0].GetX() + matrix[2, 1] * q[3].GetX();
            matrix[0, 2] = q[0].GetX();
            matrix[1, 0] = q[1].GetY() - q[0].GetY() + matrix[2, 0] * q[1].GetY();
            matrix[1, 1] = q[3].GetY() - q[0].GetY() + matrix[2, 1] * q[3].GetY();
            matrix[1, 2] = q[0].GetY();
        }

        return matrix;
    }
}
