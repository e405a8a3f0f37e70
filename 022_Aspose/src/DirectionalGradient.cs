/*
 * Projects points onto a fixed direction vector and shifts path points along it; Project returns
 * the distance along the unit direction, while Accumulate offsets a point by distance times the
 * unscaled vector.
 */
using System;
using Aspose.PSD.FileFormats.Ai;

internal sealed class DirectionalGradient : BlendOperation
{
    private GradientVector direction;

    private double length;

    public DirectionalGradient(GradientVector radialGradientPath)
    {
        direction = radialGradientPath;
        length = Math.Sqrt(direction.GetX() * direction.GetX() + direction.GetY() * direction.GetY());
    }

    public override double Project(double x, double y)
    {
        // Dot product over the vector length: direction (3,4) and point (3,4) give 25 / 5 = 5.
        return (x * direction.GetX() + y * direction.GetY()) / length;
    }

    public override void Accumulate(PathData path, int index, double distance)
    {
        double v1 = direction.GetX() * distance;
        double v2 = direction.GetY() * distance;
        path.XCoords[index] += v1;
        path.YCoords[index] += v2;
        path.ClosedFlags[index] = true;
        path.SmoothFlags[index] = true;
    }
}
