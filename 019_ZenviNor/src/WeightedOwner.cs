/*
 * Pairs a CssUnit with a float weight and compares pairs by value: two instances are equal when
 * their owners match by object.Equals and their weights by float.Equals. The setters are
 * protected, so only derived types change the values after construction.
 */
using System.Globalization;

internal class WeightedOwner
{
    internal readonly static CultureInfo Culture = new CultureInfo(ResourceStrings2.GetString(-923326589));

    private CssUnit owner;
    private float weight;

    public CssUnit Owner()
    {
        return owner;
    }

    protected void Owner(CssUnit value)
    {
        owner = value;
    }

    public float Weight()
    {
        return weight;
    }

    protected void Weight(float value)
    {
        weight = value;
    }

    public WeightedOwner(float texturePercent, CssUnit bitmap)
    {
        this.weight = texturePercent;
        this.owner = bitmap;
    }

    public override bool Equals(object obj)
    {
        if (ReferenceEquals(null, obj))
        {
            return false;
        }
        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        if (!(obj is WeightedOwner gradientColorStop))
        {
            return false;
        }

        return this.Matches(gradientColorStop);
    }

    public bool Matches(WeightedOwner other)
    {
        if (other == null)
            return false;
        // Reference comparison, since this class defines no == operator.
        if (this == other)
            return true;
        return object.Equals(other.owner, this.owner) && other.weight.Equals(this.weight);
    }

    public override int GetHashCode()
    {
        // A null owner makes this throw NullReferenceException, even though Matches accepts null
        // owners.
        return (this.owner.GetHashCode() * 397) ^ this.weight.GetHashCode();
    }
}
