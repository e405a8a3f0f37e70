/*
 * Gives hash codes for primitive values behind one overloaded name. Every overload except the
 * string one returns the value's own GetHashCode.
 */
using System;

[Metadata("Platform abstraction for generating hash codes for primitive types. Manual porting by design.")]
internal static class PrimitiveHashCodes
{
    public static int ComputeHash(string value)
    {
        // Ordinal case-insensitive hashing makes "ABC" and "abc" hash alike, which matches ordinal
        // ignore-case equality. A null string throws ArgumentNullException.
        return StringComparer.OrdinalIgnoreCase.GetHashCode(value);
    }

    public static int ComputeHash(byte a)
    {
        return a.GetHashCode();
    }

    public static int ComputeHash(short a)
    {
        return a.GetHashCode();
    }

    public static int ComputeHash(int a)
    {
        return a.GetHashCode();
    }

    public static int ComputeHash(long a)
    {
        return a.GetHashCode();
    }

    public static int ComputeHash(float a)
    {
        return a.GetHashCode();
    }

    public static int ComputeHash(double a)
    {
        return a.GetHashCode();
    }

    public static int ComputeHash(bool a)
    {
        return a.GetHashCode();
    }

    public static int ComputeHash(char a)
    {
        return a.GetHashCode();
    }

    public static int ComputeHash(Guid a)
    {
        return a.GetHashCode();
    }
}
