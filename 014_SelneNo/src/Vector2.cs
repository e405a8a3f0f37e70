using System;

/// <summary>
/// Represents a two-dimensional vector.
/// </summary>
internal sealed class Vector2
{
    /// <summary>
    /// The X component of the vector.
    /// </summary>
    public readonly float X;
    /// <summary>
    /// The Y component of the vector.
    /// </summary>
    public readonly float Y;

    public Vector2(float x, float y)
    {
        this.X = x;
        this.Y = y;
    }

    public static float operator *(Vector2 left, Vector2 right)
    {
        return (left.X * right.X) + (left.Y * right.Y);
    }

    /// <summary>
    /// Get length of a vector.
    /// </summary>
    public float GetLength()
    {
        return (float)Math.Sqrt(X * X + Y * Y);
    }

    /// <summary>
    /// Get the angle, in radians, between vector (1,0) and this vector.
    /// </summary>
    public float GetAngle()
    {
        return (float)Math.Atan2(Y, X);
    }

    /// <summary>
    /// Get the unsigned angle, in radians, between two vectors in the interval [0, pi].
    /// </summary>
    public float GetAngleTo(Vector2 other)
    {
        // A zero-length vector gives NaN or infinity here, and the method then returns NaN.
        var cosTheta = (this * other) / (GetLength() * other.GetLength());
        if (float.IsNaN(cosTheta) ||
            float.IsInfinity(cosTheta))
            return float.NaN;

        return (float)Math.Acos(Math.Max(-1f, Math.Min(1f, cosTheta)));
    }

    public Vector2 Negate()
    {
        return new Vector2(-X, -Y);
    }

    /// <summary>
    /// Returns a vector turned from this one by the given angle, in radians, and having the given length.
    /// </summary>
    public Vector2 Rotate(float angle, float length)
    {
        float newAngle = GetAngle() + angle;
        return new Vector2(length * (float)Math.Cos(newAngle), length * (float)Math.Sin(newAngle));
    }
}
