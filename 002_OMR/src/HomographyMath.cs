/*
 * Fits and applies a plane perspective transform between two quadrilaterals. ComputeHomography
 * builds and solves an 8x8 linear system from four point pairs and returns nine coefficients with
 * the last fixed at 1. TransformPoints and TransformBoundingBox then map corners through those
 * coefficients, while ScaleBoundingBox applies a plain uniform scale. Only the first four points
 * of any input array are read, and arrays shorter than four throw IndexOutOfRangeException.
 */
using Aspose.OMR.Model.Elementary;

internal static class HomographyMath
{
    internal static double[] ComputeHomography(Point[] pointsBefore, Point[] pointsAfter)
    {
        double[,] equationList;

        // Four correspondences give eight equations, exactly enough for the eight unknowns; extra
        // points are ignored.
        var count_of_points = 4;
        equationList = new double[count_of_points * 2, count_of_points * 2];
        double[] point_values_after_transform = new double[count_of_points * 2];

        for (var i = 0; i < count_of_points; i++)
        {
            // Row i holds the X equation of point i and row i+4 its Y equation; x, y and 1
            // multiply coefficients 0-2 in the first and 3-5 in the second.
            equationList[i, 0] = equationList[i + count_of_points, 3] = pointsBefore[i].X;
            equationList[i, 1] = equationList[i + count_of_points, 4] = pointsBefore[i].Y;
            equationList[i, 2] = equationList[i + count_of_points, 5] = 1;
            equationList[i, 3] = equationList[i, 4] = equationList[i, 5] =
                equationList[i + count_of_points, 0] = equationList[i + count_of_points, 1] =
                equationList[i + count_of_points, 2] = 0;
            // Cross terms come from multiplying both sides by the denominator c6*x + c7*y + 1. For
            // example, X = (c0*x + c1*y + c2)/(c6*x + c7*y + 1) becomes c0*x + c1*y + c2 - c6*x*X
            // - c7*y*X = X.
            equationList[i, 6] = -pointsBefore[i].X * pointsAfter[i].X;
            equationList[i, 7] = -pointsBefore[i].Y * pointsAfter[i].X;
            equationList[i + count_of_points, 6] = -pointsBefore[i].X * pointsAfter[i].Y;
            equationList[i + count_of_points, 7] = -pointsBefore[i].Y * pointsAfter[i].Y;
            point_values_after_transform[i] = pointsAfter[i].X;
            point_values_after_transform[i + count_of_points] = pointsAfter[i].Y;
        }

        // Flattens the matrix column by column: element [k, j] lands at index j*8 + k.
        var equationList2 = new double[count_of_points * 2 * count_of_points * 2];
        var seq = 0;
        for (var j = 0; j < count_of_points * 2; j++)
        for (var k = 0; k < count_of_points * 2; k++)
        {
            equationList2[seq++] = equationList[k, j];
        }

        var resultMatrix = LinearSolver.SolveLinearSystem(equationList2, point_values_after_transform, 8);

        var transform_coefficients = new double[count_of_points * 2 + 1];

        for (var i = 0; i < count_of_points * 2; i++)
        {
            transform_coefficients[i] = resultMatrix[i];
        }

        // The ninth coefficient is pinned to 1, matching the constant 1 in the denominator used by
        // TransformPoints.
        transform_coefficients[8] = 1;

        return transform_coefficients;
    }

    /// <summary>
    /// Multiplies every corner coordinate by the factor; for example, 0.5 maps (200, 100) to (100,
    /// 50).
    /// </summary>
    internal static BoundingBox ScaleBoundingBox(BoundingBox boundingBox, double resizeCoeffitient)
    {
        return new BoundingBox(
            new Point(boundingBox.TopLeft.X * resizeCoeffitient, boundingBox.TopLeft.Y * resizeCoeffitient),
            new Point(boundingBox.BottomLeft.X * resizeCoeffitient, boundingBox.BottomLeft.Y * resizeCoeffitient),
            new Point(boundingBox.BottomRight.X * resizeCoeffitient, boundingBox.BottomRight.Y * resizeCoeffitient),
            new Point(boundingBox.TopRight.X * resizeCoeffitient, boundingBox.TopRight.Y * resizeCoeffitient));
    }

    internal static BoundingBox TransformBoundingBox(BoundingBox boundingBox, double[] transform_coefficients)
    {
        // Corner order TopLeft, BottomLeft, BottomRight, TopRight is kept, so the result is
        // rebuilt from the same indices.
        Point[] pointsBeforeTransformation = new Point[]
        {
            boundingBox.TopLeft, boundingBox.BottomLeft,
            boundingBox.BottomRight, boundingBox.TopRight
        };

        var pointsAfterTransformation = TransformPoints(pointsBeforeTransformation, transform_coefficients);

        return new BoundingBox(pointsAfterTransformation[0], pointsAfterTransformation[1],
            pointsAfterTransformation[2], pointsAfterTransformation[3]);
    }

    internal static Point[] TransformPoints(Point[] pointsBeforeTransformation, double[] transform_coefficients)
    {
        var count_of_points = 4;

        var pointsAfterTransformation = new Point[count_of_points];
        for (var i = 0; i < count_of_points; i++)
        {
            double x = pointsBeforeTransformation[i].X;
            double y = pointsBeforeTransformation[i].Y;
            // Identity coefficients (1,0,0,0,1,0,0,0,1) give a denominator of 1 and return each
            // point unchanged. With c6 = 0.001 and the rest identity, (100, 0) has denominator
            // 1.1, so X = 100/1.1 = 90.9.
            double denominator = transform_coefficients[6] * x + transform_coefficients[7] * y + 1;
            // The int cast truncates toward zero, so 90.9 becomes 90 and -2.7 becomes -2.
            pointsAfterTransformation[i].X = (int) ((transform_coefficients[0] * x
                                                     + transform_coefficients[1] * y + transform_coefficients[2])
                                                    / denominator);
            pointsAfterTransformation[i].Y = (int) ((transform_coefficients[3] * x
                                                     + transform_coefficients[4] * y + transform_coefficients[5])
                                                    / denominator);
        }

        return pointsAfterTransformation;
    }

    /// <summary>
    /// Same mapping and truncation as the other overload, but over System.Drawing points with
    /// integer coordinates.
    /// </summary>
    internal static System.Drawing.Point[] TransformPoints(System.Drawing.Point[] pointsBeforeTransformation, double[] transform_coefficients)
    {
        var count_of_points = 4;

        var pointsAfterTransformation = new System.Drawing.Point[count_of_points];
        for (var i = 0; i < count_of_points; i++)
        {
            double x = pointsBeforeTransformation[i].X;
            double y = pointsBeforeTransformation[i].Y;
            double denominator = transform_coefficients[6] * x + transform_coefficients[7] * y + 1;
            pointsAfterTransformation[i].X = (int) ((transform_coefficients[0] * x
                                                     + transform_coefficients[1] * y + transform_coefficients[2])
                                                    / denominator);
            pointsAfterTransformation[i].Y = (int) ((transform_coefficients[3] * x
                                                     + transform_coefficients[4] * y + transform_coefficients[5])
                                                    / denominator);
        }

        return pointsAfterTransformation;
    }
}
