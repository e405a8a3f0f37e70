/*
 * Immutable 2D float vector with dot product, length, polar angle and rotation; each operation
 * returns a scalar or a new vector.
 */
using System;

internal sealed class Vector2D
{
    public readonly float X;
    public readonly float Y;

    public Vector2D(float re, float im)
    {
        this.X = re;
        this.Y = im;
    }

    public static float operator *(Vector2D a, Vector2D b)
    {
        return a.X * b.X + a.Y * b.Y;
    }

    public float Magnitude()
    {
        return (float)Math.Sqrt(this.X * this.X + this.Y * this.Y);
    }

    public float Angle()
    {
        return (float)Math.Atan2(this.Y, this.X);
    }

    public float AngleTo(Vector2D other)
    {
        // A zero-length vector makes this 0 / 0, which is NaN.
        float a = this * other / (this.Magnitude() * other.Magnitude());
        if (float.IsNaN(a) || float.IsInfinity(a))
        {
            return float.NaN;
        }
        return (float)Math.Acos(a);
    }

    public Vector2D Negate()
    {
        return new Vector2D(-this.X, -this.Y);
    }

    public Vector2D RotateBy(float f, float f2)
    {
        // The old length is ignored and f2 becomes the new length: (1, 0) with f = π/2 and f2 = 2
        // gives about (0, 2).
        float angle = this.Angle() + f;
        return new Vector2D(f2 * (float)Math.Cos(angle), f2 * (float)Math.Sin(angle));
    }
}
