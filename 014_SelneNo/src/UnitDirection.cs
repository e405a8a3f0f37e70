using System;

/// <summary>
/// Represents the coordinates (dx, dy) of a unit direction vector.
/// </summary>
internal sealed class UnitDirection
{
    private double dx;

    private double dy;

    /// <summary>
    /// Gets dx value.
    /// </summary>
    public double GetNormalX()
    {
        return this.dx;
    }

    /// <summary>
    /// Gets dy value.
    /// </summary>
    public double GetNormalY()
    {
        return this.dy;
    }

    /// <summary>
    /// Calculates the normalized direction from the first point to the second point.
    /// </summary>
    /// <param name="oneX">Coordinate x of the first point.</param>
    /// <param name="oneY">Coordinate y of the first point.</param>
    /// <param name="twoX">Coordinate x of the second point.</param>
    /// <param name="twoY">Coordinate y of the second point.</param>
    public void Normalize(double oneX, double oneY, double twoX, double twoY)
    {
        // The direction points from the first point toward the second. Identical points give
        // length 0, so both components become NaN.
        normalize(twoX - oneX, twoY - oneY, out this.dx, out this.dy);
    }

    /// <summary>
    /// Treats the arguments as a vector. For example, (3, 4) becomes (0.6, 0.8). A zero vector
    /// yields NaN components.
    /// </summary>
    public void Normalize(double oneX, double oneY)
    {
        normalize(oneX, oneY, out this.dx, out this.dy);
    }

    private static void normalize(double x, double y, out double dx, out double dy)
    {
        var length = Math.Sqrt(x * x + y * y);
        dx = x / length;
        dy = y / length;
    }
}
