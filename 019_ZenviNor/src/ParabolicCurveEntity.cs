using System;
using ZenviNor.FileFormats.Iges.Drawables;
using ZenviNor.Primitives;

#pragma warning disable SA1401

/// <summary>
/// A parabolic conic arc entity.
/// </summary>
internal sealed class ParabolicCurveEntity : ContentBlock, IDrawable, IIgesDrawableSource, DrawableBase
{
    /// <summary>
    /// The end point.
    /// </summary>
    private Point3D endPoint;

    /// <summary>
    /// The start point.
    /// </summary>
    private Point3D startPoint;

    /// <summary>
    /// The coefficient A.
    /// </summary>
    private double coefficientA;

    /// <summary>
    /// The coefficient E.
    /// </summary>
    private double coefficientE;

    /// <summary>
    /// The coefficient C.
    /// </summary>
    private double coefficientC;

    /// <summary>
    /// The coefficient D.
    /// </summary>
    private double coefficientD;

    /// <summary>
    /// Creates the drawables.
    /// </summary>
    /// <param name="properties">The properties<see cref="IDrawableProperties"/>.</param>
    /// <returns>The drawables.</returns>
    public IIgesDrawable[] CreateDrawables(IDrawableProperties properties)
    {
        // When neither coefficient pair is usable, a, b and c stay 0 and every sampled point
        // collapses to (0, 0, z).
        double a = 0.0;
        double b = 0.0;
        double c = 0.0;
        bool reverted = false;

        // find function coefficients
        // Y = A * x^2   // For XY Z-Axis
        if (this.coefficientA != 0)
        {
            if (this.coefficientE != 0)
            {
                a = -this.coefficientA / this.coefficientE;
                b = this.startPoint.X;
                c = this.endPoint.X;
            }
        }

        // X = A * x^2   // For XZ or YZ X-Axis
        if ((this.coefficientC != 0) && (this.coefficientD != 0))
        {
            // This case runs after the first one and overrides it when both pairs are non-zero, so
            // the X-axis form wins.
            a = -this.coefficientC / this.coefficientD;
            b = this.startPoint.Y;
            c = this.endPoint.Y;
            reverted = true;
        }

        // split parabola to straight segment
        const int PointCount = 19;
        // Nineteen samples give 18 steps, which split into six cubic segments of three steps each,
        // with endpoints shared. For example, start 0 and end 9 give a step of 0.5.
        double step = (c - b) / (PointCount - 1);
        double x = b;
        var points = new Point3D[PointCount];
        for (int i = 0; i < PointCount; i++)
        {
            // XY-Axis
            double newX = x;
            // The value is always a * x², taken from y = -(A/E)x² when the linear term is E, so
            // there is no vertex offset.
            double newY = Math.Pow(x, 2.0) * a;

            // In the X-axis form the roles swap: the squared value becomes X and the sampled
            // parameter becomes Y.
            if (reverted)
            {
                // XZ or YZ-Axis
                newX = newY;
                newY = x;
            }

            points[i] = new Point3D(newX, newY, this.startPoint.Z);
            x += step;
        }

        var segments = new Point3D[6][];
        for (int i = 0; i < 6; i++)
        {
            // Segment i uses points 3i through 3i+3, so its last point is the first point of the
            // next segment; i = 5 reaches index 18, the last sample.
            Point3D[] segment = CurveMath2.BuildCurveSegment(points[i * 3], points[(i * 3) + 1], points[(i * 3) + 2], points[(i * 3) + 3]);
            segments[i] = segment;
        }

        var result = new IIgesDrawable[segments.Length];
        for (int i = 0; i < result.Length; i++)
        {
            result[i] = new BezierCurve(properties, segments[i]);
        }

        return result;
    }

    /// <summary>
    /// Gets the flag value.
    /// </summary>
    /// <param name="entityNames">The entityNames<see cref="ContextScope"/>.</param>
    /// <param name="tokenizer">The tokenizer<see cref="IStringLookup"/>.</param>
    /// <returns>We have to return int type value.</returns>
    protected override int ReadValue(ContextScope entityNames, IStringLookup tokenizer) => 11;

    /// <summary>
    /// Parses the parameters.
    /// </summary>
    /// <param name="content">The content<see cref="ContextScope"/>.</param>
    protected override void WriteValue(ContextScope content)
    {
        // 0: "CONIC", // parent Type of this class
        // 1: 'A',
        // 2: 'B',
        // 3: 'C',
        // 4: 'D',
        // 5: 'E',
        // 6: 'F',
        // 7: 'Z',
        // 8: 'x1',
        // 9: 'y1',
        // 10: 'x2',
        // 11: 'y2'
        // Conic arc file entities are unique to IGES, thus they are designated "CONIC". The conic equation used
        // to define the curve must follow the form:
        //   AX^2 + BXY + CY^2 + DX + EY + F = 0
        double z = this.byteReader.GetDoubleValue(content, 7);
        // Both endpoints take the same Z taken from field 7, which keeps the arc in one plane
        // parallel to XY.
        double x = this.byteReader.GetDoubleValue(content, 8);
        double y = this.byteReader.GetDoubleValue(content, 9);
        this.startPoint = new Point3D(x, y, z);
        x = this.byteReader.GetDoubleValue(content, 10);
        y = this.byteReader.GetDoubleValue(content, 11);
        this.endPoint = new Point3D(x, y, z);
        // B and F are never read, so the curve produced ignores the cross term and the constant
        // term.
        this.coefficientA = this.byteReader.GetDoubleValue(content, 1); //// A
        this.coefficientC = this.byteReader.GetDoubleValue(content, 3); //// C
        this.coefficientD = this.byteReader.GetDoubleValue(content, 4); //// D
        this.coefficientE = this.byteReader.GetDoubleValue(content, 5); //// E
    }
}
