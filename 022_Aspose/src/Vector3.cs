/*
 * Float 3D vector value type with componentwise addition, subtraction, scaling and division.
 * Equality compares components exactly, and the hash code mixes all three. Division by a divisor
 * near zero throws rather than producing infinities.
 */
using System;

/// <summary>
/// 3D vector with float components
/// </summary>
internal partial struct Vector3 : IEquatable<Vector3>
{
    private float x;
    private float y;
    private float z;

    public Vector3(float x, float y, float z)
    {
        // A struct constructor must fully assign this before it calls members, so default comes
        // first and the properties are set afterwards.
        this = default(Vector3);
        this.X = x;
        this.Y = y;
        this.Z = z;
    }

    public static Vector3 operator +(Vector3 left, Vector3 right)
    {
        return new Vector3(left.X + right.X, left.Y + right.Y, left.Z + right.Z);
    }

    public static Vector3 operator -(Vector3 left, Vector3 right)
    {
        return new Vector3(left.X - right.X, left.Y - right.Y, left.Z - right.Z);
    }

    public static Vector3 operator *(Vector3 vector, float factor)
    {
        return new Vector3(vector.X * factor, vector.Y * factor, vector.Z * factor);
    }

    /// <summary>
    /// The scalar-first form calls the vector-first one, so 2 * v equals v * 2.
    /// </summary>
    public static Vector3 operator *(float factor, Vector3 vector)
    {
        return vector * factor;
    }

    public static Vector3 operator /(Vector3 vector, float divisor)
    {
        // Any divisor with magnitude below 1e-6 throws, including 0 and -1e-7, while 1e-6 itself
        // passes.
        if (Math.Abs(divisor) < 1e-06f)
        {
            throw new DivideByZeroException(StringTable.GetString(1625595069));
        }

        return new Vector3(vector.X / divisor, vector.Y / divisor, vector.Z / divisor);
    }

    public static bool operator ==(Vector3 left, Vector3 right)
    {
        // Exact float comparison: a NaN component makes a vector unequal to itself.
        return left.X == right.X && left.Y == right.Y && left.Z == right.Z;
    }

    public static bool operator !=(Vector3 left, Vector3 right)
    {
        return !(left == right);
    }

    public bool Equals(Vector3 other)
    {
        return this == other;
    }

    public override bool Equals(object obj)
    {
        return obj is Vector3 && this.Equals((Vector3)obj);
    }

    public override int GetHashCode()
    {
        // X's hash is multiplied by 397 and XORed with Y's, and that result is multiplied by 397
        // and XORed with Z's.
        return (this.X.GetHashCode() * 397 ^ this.Y.GetHashCode()) * 397 ^ this.Z.GetHashCode();
    }

    public override string ToString()
    {
        // Formats X, Y and Z in that order using a format string from the string table.
        return string.Format(StringTable.GetString(1625595018), this.X, this.Y, this.Z);
    }
}
