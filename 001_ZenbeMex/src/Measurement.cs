/*
 * A Measurement-kind node that stores one double weight, read and written through the two Weight
 * overloads. Two instances are equal only when base equality holds and MathUtil.efpg accepts their
 * weights.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class Measurement : ElementNode3
{
    double weight;

    public Measurement()
    {
    }

    [SpecialName]
    internal override NodeKind3 Kind()
    {
        return NodeKind3.Measurement;
    }

    public override bool Equals(object other)
    {
        if (!base.Equals(other))
        {
            return false;
        }
        // Runs only after base.Equals has accepted other; if other is not a Measurement, this cast
        // throws.
        return MathUtil.efpg(((Measurement)other).Weight(), Weight());
    }

    public override int GetHashCode()
    {
        // Hash uses only the base hash, since weights are compared with a tolerance.
        return base.GetHashCode();
    }

    internal double Weight()
    {
        return weight;
    }

    internal void Weight(double value)
    {
        weight = value;
    }
}
