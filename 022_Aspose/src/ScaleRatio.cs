/*
 * Holds a numerator and denominator whose value is the term -p·log2(p) for p = numerator /
 * denominator. Equality compares both parts exactly, so 1/2 and 2/4 differ.
 */
using System;
using Aspose.PSD.CoreExceptions;

internal sealed class ScaleRatio : ValueTypeProvider, IEquatable<ScaleRatio>
{
    private readonly int numerator;
    private readonly int denominator;
    private readonly int hashCode;
    private readonly double log2 = Math.Log(2.0);

    public ScaleRatio(int a, int b)
    {
        this.numerator = a;
        this.denominator = b;
        // The hash is the denominator shifted left by 12 plus the numerator, so 1/4 gives 4096 + 1
        // = 4097.
        this.hashCode = (this.denominator << 12) + this.numerator;
    }

    public override ValueType GetValueType()
    {
        double d = (double)numerator / (double)denominator;
        // A ratio above 1, including a positive value over 0, throws. A zero, negative or 0/0
        // ratio returns 0 without taking a log, and p = 0.5 gives -0.5 × -1 = 0.5.
        if (d > 1.0)
        {
            throw new DataMissmatchError(string.Format(StringTable.DecodeString(2109615354), numerator, denominator));
        }

        return d > 0.0 ? -d * (Math.Log(d) / log2) : 0.0;
    }

    public override int GetHashCode()
    {
        return hashCode;
    }

    public override bool Equals(object a)
    {
        return this.Equals(a as ScaleRatio);
    }

    public bool Equals(ScaleRatio a)
    {
        if (ReferenceEquals(a, null))
        {
            return false;
        }

        if (ReferenceEquals(this, a))
        {
            return true;
        }
        if (this.GetType() != a.GetType())
        {
            return false;
        }
        return this.numerator == a.numerator && this.denominator == a.denominator;
    }
}
