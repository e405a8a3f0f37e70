using System.Collections.Generic;
using System;

/// <summary>
/// Struct representing a 3D vector and/or point
/// </summary>
[Serializable]
public struct Vector33 : IArithmetic<Vector33>, IEquatable<Vector33>
{
    /// <summary>
    /// X coordinate
    /// </summary>
    public float X;

    /// <summary>
    /// Y coordinate
    /// </summary>
    public float Y;

    /// <summary>
    /// Z coordinate
    /// </summary>
    public float Z;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="x"> X coordinate</param>
    /// <param name="y"> Y coordinate</param>
    /// <param name="z"> Z coordinate</param>
    public Vector33(float x, float y, float z)
    {
        X = x;
        Y = y;
        Z = z;
    }

    /// <summary>
    /// Gets the X component of the vector
    /// </summary>
    public float GetX()
    {
        return this.X;
    }
    /// <summary>
    /// Sets the X component of the vector
    /// </summary>
    /// <param name="x">New value</param>
    public void SetX(float x)
    {
        this.X = x;
    }

    /// <summary>
    /// Gets the Y component of the vector
    /// </summary>
    public float GetY()
    {
        return this.Y;
    }

    /// <summary>
    /// Sets the Y component of the vector
    /// </summary>
    /// <param name="y">New value</param>
    public void SetY(float y)
    {
        this.Y = y;
    }

    /// <summary>
    /// Gets the Z component of the vector
    /// </summary>
    public float GetZ()
    {
        return this.Z;
    }

    /// <summary>
    /// Sets the Z component of the vector
    /// </summary>
    /// <param name="z">New value</param>
    public void SetZ(float z)
    {
        this.Z = z;
    }

    /// <summary>
    /// Gets the length of the vector
    /// </summary>
    public float Length()
    {
        return (float)Math.Sqrt((double)this.LengthSquared());
    }

    /// <summary>
    /// Gets the squared length of the vector
    /// </summary>
    public float LengthSquared()
    {
        return this.X * this.X + this.Y * this.Y + this.Z * this.Z;
    }

    /// <summary>
    /// Returns a component based on integer indexer, supported values: 0,1,2.
    /// Corresponds to accessing the X, Y, Z fields.
    /// </summary>
    /// <exception cref="ArgumentOutOfRangeException">Index should has a value 0, 1 or 2</exception>
    public float this[int index]
    {
        get
        {
            switch (index)
            {
                case 0:
                    return this.X;
                case 1:
                    return this.Y;
                case 2:
                    return this.Z;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }

    /// <summary>
    /// Converts the X and Y components to a Vector24.
    /// </summary>
    /// <returns>New vector</returns>
    public Vector24 ToVector2()
    {
        return new Vector24(this.X, this.Y);
    }

    /// <summary>
    /// Returns this vector scaled to unit length
    /// </summary>
    /// <returns>Normalized vector</returns>
    public Vector33 Normalized()
    {
        // Division by a zero length gives infinity, so a zero vector comes back with NaN
        // components. Use SafeNormalized when that can happen.
        float length = 1f / this.Length();

        return this * length;
    }

    /// <summary>
    /// Returns this vector scaled to unit length if its length is > 0.
    /// Otherwise, returns the vector unchanged.
    /// </summary>
    /// <returns>Resulting vector</returns>
    public Vector33 SafeNormalized()
    {
        float m = Length();

        // Any length above float.Epsilon counts as nonzero, so even denormal-length vectors get
        // scaled up toward unit length.
        if (m > float.Epsilon)
        {
            float n = 1.0f / m;
            return this * n;
        }
        return this;
    }

    /// <summary>
    /// Converts a Vector33 into a ColorRgba
    /// </summary>
    /// <param name="w">Fourth component value for the new value.</param>
    /// <returns></returns>
    public ColorRgba ToVector4(float w)
    {
        return new ColorRgba(this.X, this.Y, this.Z, w);
    }

    /// <summary>
    /// Multiplies each component by the given factor.
    /// </summary>
    /// <param name="factor">Factor</param>
    /// <returns>Resulting vector</returns>
    public Vector33 MapComponents(float factor)
    {
        return new Vector33(FloatExtensions.Multiply(this.X, factor), FloatExtensions.Multiply(this.Y, factor), FloatExtensions.Multiply(this.Z, factor));
    }

    /// <summary>
    /// Linearly interpolates from this vector to the second one.
    /// </summary>
    /// <param name="toVector">Vector to interpolate towards</param>
    /// <param name="time">Interpolation time (usually between 0 and 1)</param>
    /// <returns>Resulting interpolated vector</returns>
    public Vector33 Lerp(Vector33 toVector, float time)
    {
        return new Vector33(FloatExtensions.Lerp(this.X, toVector.X, time), FloatExtensions.Lerp(this.Y, toVector.Y, time), FloatExtensions.Lerp(this.Z, toVector.Z, time));
    }

    /// <summary>
    /// Combines this vector with two others using the given weights.
    /// </summary>
    /// <param name="second">Second vector</param>
    /// <param name="third">Third vector</param>
    /// <param name="weights">Weights</param>
    /// <returns>Resulting vector</returns>
    public Vector33 Barycentric(Vector33 second, Vector33 third, Vector33 weights)
    {
        return new Vector33(
            FloatExtensions.WeightedSum(this.X, second.X, third.X, weights),
            FloatExtensions.WeightedSum(this.Y, second.Y, third.Y, weights),
            FloatExtensions.WeightedSum(this.Z, second.Z, third.Z, weights));
    }

    public bool Equals(Vector33 other)
    {
        // Exact float comparison with no tolerance, so values that differ by rounding are unequal.
        // NaN components make a vector unequal to itself.
        return this.X == other.X && this.Y == other.Y && this.Z == other.Z;
    }

    public override bool Equals(object obj)
    {
        if (!(obj is Vector33))
        {
            return false;
        }
        return this.Equals((Vector33)obj);
    }

    public override int GetHashCode()
    {
        // Mixes the components in order, so (1,2,3) and (3,2,1) usually hash differently. Equal
        // vectors always hash alike because float.GetHashCode agrees with ==, except that 0f and
        // -0f compare equal but may hash apart.
        int hash = 391;
        hash = (hash + this.X.GetHashCode()) * 23;
        hash = (hash + this.Y.GetHashCode()) * 23;
        return hash + this.Z.GetHashCode();
    }

    public static bool operator ==(Vector33 left, Vector33 right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(Vector33 left, Vector33 right)
    {
        return !left.Equals(right);
    }

    public static Vector33 Zero()
    {
        return new Vector33(0f, 0f, 0f);
    }

    public static Vector33 UnitX()
    {
        return new Vector33(1f, 0f, 0f);
    }

    public static Vector33 UnitY()
    {
        return new Vector33(0f, 1f, 0f);
    }

    public static Vector33 UnitZ()
    {
        return new Vector33(0f, 0f, 1f);
    }

    public static Vector33 operator -(Vector33 v)
    {
        return new Vector33(-v.X, -v.Y, -v.Z);
    }

    public static Vector33 operator -(Vector33 left, Vector33 right)
    {
        return new Vector33(left.X - right.X, left.Y - right.Y, left.Z - right.Z);
    }

    public static Vector33 operator +(Vector33 left, Vector33 right)
    {
        return new Vector33(left.X + right.X, left.Y + right.Y, left.Z + right.Z);
    }

    public static Vector33 operator *(float scale, Vector33 v)
    {
        return v * scale;
    }

    public static Vector33 operator *(Vector33 v, float scale)
    {
        return new Vector33(v.X * scale, v.Y * scale, v.Z * scale);
    }

    public static Vector33 operator *(Vector33 left, Vector33 right)
    {
        return new Vector33(left.X * right.X, left.Y * right.Y, left.Z * right.Z);
    }

    /// <summary>
    /// Calculates the dot product of two vectors.
    /// </summary>
    public static float Dot(Vector33 a, Vector33 b)
    {
        return a.X * b.X + a.Y * b.Y + a.Z * b.Z;
    }

    /// <summary>
    /// Calculates the cross product of two vectors.
    /// </summary>
    public static Vector33 Cross(Vector33 a, Vector33 b)
    {
        return new Vector33(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
    }

    /// <summary>
    /// Transforms a point by the matrix, with perspective division.
    /// </summary>
    /// <param name="matrix">Transformation matrix</param>
    /// <param name="point">Point to transform</param>
    /// <returns>Transformed point</returns>
    public static Vector33 Transform(Matrix42 matrix, Vector33 point)
    {
        float x = matrix.M11 * point.X + matrix.M12 * point.Y + matrix.M13 * point.Z + matrix.M14;
        float y = matrix.M21 * point.X + matrix.M22 * point.Y + matrix.M23 * point.Z + matrix.M24;
        float z = matrix.M31 * point.X + matrix.M32 * point.Y + matrix.M33 * point.Z + matrix.M34;
        float w = matrix.M41 * point.X + matrix.M42 * point.Y + matrix.M43 * point.Z + matrix.M44;
        // Perspective divide. For an affine matrix whose bottom row is 0,0,0,1, w is 1 and the
        // point passes through the rest of the transform unchanged. A w of 0 yields infinite or
        // NaN components.
        float invW = 1f / w;
        return new Vector33(x * invW, y * invW, z * invW);
    }

    /// <summary>
    /// Calculates the unit normal of a polygon using Newell's method.
    /// </summary>
    /// <param name="vertices">List of polygon vertices</param>
    /// <param name="indices">Vertex indices defining the order in which the polygon is traversed</param>
    public static Vector33 Centroid(List<Vector33> vertices, List<int> indices)
    {
        // Despite the name, this accumulates the Newell normal, not a centroid. Each component is
        // twice the projected area on the plane perpendicular to that axis.
        Vector33 area = Zero();

        // j runs one ahead of i and wraps through the modulo, so the last edge closes back to the
        // first vertex. Every index must be valid for vertices, and an empty list makes j % 0
        // throw.
        for (int i = 0, j = 1; i < indices.Count; ++i, ++j)
        {
            var v0 = vertices[indices[i]];
            var v1 = vertices[indices[j % indices.Count]];

            area.X += (v0.Y - v1.Y) * (v0.Z + v1.Z);
            area.Y += (v0.Z - v1.Z) * (v0.X + v1.X);
            area.Z += (v0.X - v1.X) * (v0.Y + v1.Y);
        }

        // A degenerate polygon (collinear or fewer than three distinct points) gives a zero sum,
        // and Normalized then returns NaN components. Counter-clockwise traversal seen from the
        // tip gives a positive-facing normal.
        return area.Normalized();
    }

    /// <summary>
    /// Reflects the vector about the specified axis.
    /// </summary>
    /// <param name="vector">Vector to reflect</param>
    /// <param name="axis">Axis to reflect about</param>
    /// <returns>Reflected vector</returns>
    public static Vector33 Reflect(Vector33 vector, Vector33 axis)
    {
        float m = 2f;
        // Gives 2(a·v)a − v, the mirror of v across the line through axis, so axis is expected to
        // be unit length. For example v=(1,1,0) and axis=(1,0,0) give (1,−1,0). Note this is the
        // negation of the usual reflection off a plane with normal axis.
        return m * Dot(axis, vector) * axis - vector;
    }
}
