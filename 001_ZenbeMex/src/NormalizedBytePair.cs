/*
 * Holds two bytes and exposes each as a fraction between 0 and 1. Equality and hashing compare the
 * raw bytes, not the fractions.
 */
using System;
using System.Diagnostics;

internal struct NormalizedBytePair : IEquatable<NormalizedBytePair>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte first;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte second;

    internal NormalizedBytePair(byte firstValue, byte secondValue)
    {
        first = firstValue;
        second = secondValue;
    }

    public float GetFirstFraction()
    {
        // Multiplies by about 1/255, so 0 gives 0, 255 gives about 1.0 and 128 gives about 0.502.
        return (float)first * 0.003921569f;
    }

    public float GetSecondFraction()
    {
        return (float)second * 0.003921569f;
    }

    public static bool operator ==(NormalizedBytePair left, NormalizedBytePair right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(NormalizedBytePair left, NormalizedBytePair right)
    {
        return !left.Equals(right);
    }

    public override string ToString()
    {
        return string.Format(StringTable2.Lookup(-2077894352), GetFirstFraction(), GetSecondFraction());
    }

    public override int GetHashCode()
    {
        // Swapping the two bytes, as in (1,2) and (2,1), gives the same hash; Equals still tells
        // such pairs apart.
        return first.GetHashCode() ^ second.GetHashCode();
    }

    public override bool Equals(object obj)
    {
        return obj is NormalizedBytePair && Equals((NormalizedBytePair)obj);
    }

    public bool Equals(NormalizedBytePair other)
    {
        return first == other.first && second == other.second;
    }
}
