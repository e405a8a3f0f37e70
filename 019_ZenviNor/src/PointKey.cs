/*
 * Immutable key whose hash is width shifted left by 16 plus height, and whose equality compares
 * only that hash after type checks.
 */
using System;
using System.Runtime.CompilerServices;

/// <summary>
/// Key built from a width and a height.
/// </summary>
internal sealed class PointKey : ValueHolder12, IEquatable<PointKey>
{
    private readonly int width;
    private readonly int height;
    private readonly int hash;

    public PointKey(int width, int height)
    {
        this.width = width;
        this.height = height;
        // For width 2 and height 3 the hash is 131072 + 3 = 131075.
        hash = (width << 16) + height;
    }

    [SpecialName]
    public override ValueType GetValue()
    {
        const double border = 0.25;
        // Each zero dimension scales 0.25 by 0.7071..., others by 1: (3,5) gives 0.25, (0,5) about
        // 0.1768, (0,0) 0.125.
        return (ValueType)(border * Weight(this.width) * Weight(this.height));
    }

    public override int GetHashCode()
    {
        return hash;
    }

    public override bool Equals(object obj)
    {
        return this.Equals(obj as PointKey);
    }

    public bool Equals(PointKey other)
    {
        if (other == null)
        {
            return false;
        }

        if (this == other)
        {
            return true;
        }

        if (this.GetType() != other.GetType())
        {
            return false;
        }

        return this.GetHashCode() == other.GetHashCode();
    }

    private static double Weight(int value)
    {
        return value == 0 ? 0.70710678118654752440084436210485d : 1d;
    }
}
