/*
 * Measures positions along a direction vector and shifts curve points along that direction, scaled
 * by trueB.
 */
using System;

internal sealed class RadialGradientSampler : Interpolator
{
    private double _trueB;

    private DirectionVector _basicMatrix;

    private double _length;

    public RadialGradientSampler(DirectionVector basicMatrix, double trueB)
    {
        _basicMatrix = basicMatrix;
        _length = Math.Sqrt(_basicMatrix.DirectionX * _basicMatrix.DirectionX + _basicMatrix.DirectionY * _basicMatrix.DirectionY);

        this._trueB = trueB;
    }

    public override double Interpolate(double x, double y)
    {
        // Signed distance along the direction: direction (3,4) has length 5, so point (5,0) gives
        // 15 / 5 = 3; a zero direction yields NaN or infinity.
        return (x * _basicMatrix.DirectionX + y * _basicMatrix.DirectionY) / _length;
    }

    public override void SetPoint(CurvePoints points, int offset, double value)
    {
        this.SetTangent(points, offset, value);

        points.hasClose[offset] = true;
        points.hasOpen[offset] = true;
    }

    public override void SetTangent(CurvePoints points, int offset, double value)
    {
        // Adds value / trueB times the unnormalized direction to the point's coordinates.
        double newX = _basicMatrix.DirectionX * value / _trueB;
        double newY = _basicMatrix.DirectionY * value / _trueB;

        points.xValues[offset] += newX;
        points.yValues[offset] += newY;
    }
}
