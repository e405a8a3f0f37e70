/// <summary>
/// Immutable 2D vector.
/// </summary>
internal sealed class Vector2D
{
    public readonly float X;
    public readonly float Y;

    /// <summary>
    /// Initializes a new instance of the <see cref="Vector2D"/> class.
    /// </summary>
    /// <param name="x">The "x" value.</param>
    /// <param name="y">The "y" value.</param>
    public Vector2D(float x, float y)
    {
        this.X = x;
        this.Y = y;
    }

    /// <summary>
    /// Computes the dot product.
    /// </summary>
    public static float operator *(Vector2D a, Vector2D b)
    {
        return a.X * b.X + a.Y * b.Y;
    }

    /// <summary>
    /// Gets the length of the vector.
    /// </summary>
    /// <returns>Length.</returns>
    public float Length() => (float)System.Math.Sqrt(this.X * this.X + this.Y * this.Y);

    /// <summary>
    /// Gets the value of polar angle.
    /// </summary>
    public float Angle() => (float)System.Math.Atan2(this.Y, this.X);

    /// <summary>
    /// Gets the angle between two vectors.
    /// </summary>
    /// <param name="p">Second Vector.</param>
    /// <returns>The angle.</returns>
    public float AngleTo(Vector2D p)
    {
        // A zero-length vector gives a division by zero; that case returns NaN instead of
        // throwing.
        float cosv = this * p / (this.Length() * p.Length());

        if (float.IsNaN(cosv) || float.IsInfinity(cosv))
        {
            return float.NaN;
        }

        // Result is in radians, between 0 and pi, without sign.
        return (float)System.Math.Acos(System.Math.Max(-1f, System.Math.Min(1f, cosv)));
    }

    /// <summary>
    /// Gets the opposite vector.
    /// </summary>
    /// <returns>Opposite vector.</returns>
    public Vector2D Negate() => new Vector2D(-this.X, -this.Y);

    /// <summary>
    /// Rotates the vector by a polar angle.
    /// </summary>
    /// <param name="rotAngle">Polar angle.</param>
    /// <param name="length">Length.</param>
    /// <returns>Vector rotated per polar angle.</returns>
    public Vector2D Rotate(float rotAngle, float length)
    {
        // Direction is the current angle plus rotAngle; the original length is replaced, so
        // rotating (1,0) by pi/2 with length 2 gives about (0,2).
        float na = this.Angle() + rotAngle;
        return new Vector2D(length * (float)System.Math.Cos(na), length * (float)System.Math.Sin(na));
    }
}
