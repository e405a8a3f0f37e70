/*
 * Holds one float weight with value equality that demands the exact same runtime type.
 * float.Equals treats NaN as equal to NaN, so two NaN weights compare equal and hash alike.
 */
using System;

[System.Serializable]
internal class WeightedValue
{
    private float weight;

    public float Weight()
    {
        return weight;
    }

    public void Weight(float value)
    {
        weight = value;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
            return false;
        if (Object.ReferenceEquals(this, obj))
            return true;
        // The exact type check keeps a subclass instance from equaling a base instance.
        if (obj.GetType() != this.GetType())
            return false;
        return EqualsValue((WeightedValue)obj);
    }

    public override int GetHashCode()
    {
        return weight.GetHashCode();
    }

    protected bool EqualsValue(WeightedValue other)
    {
        return (weight.Equals(other.weight));
    }
}
