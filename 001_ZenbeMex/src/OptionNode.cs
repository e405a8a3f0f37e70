/*
 * A ChildShapeData node of the Option kind that adds an owning ColorConverter4 and a double weight
 * to its base. Equality first requires the base to match, then compares owners with object.Equals
 * and weights with MathUtil.AreEqual. The hash folds in the owner when there is one, plus the
 * weight. Cloning copies every field and then gives the copy its own clone of the owner.
 */
using ZenbeMex.XAttr;

internal sealed class OptionNode : ChildShapeData
{
    private ColorConverter4 owner;

    private double weight;

    public OptionNode()
    {
    }

    public override bool Equals(object obj)
    {
        if (!base.Equals(obj))
        {
            return false;
        }

        var other = (OptionNode) obj;
        // The static object.Equals treats two null owners as equal, returns false when only one
        // owner is null, and otherwise calls the owner's own Equals.
        return Equals(other.Owner, Owner) && MathUtil.AreEqual(other.Weight(), Weight());
    }

    public override int GetHashCode()
    {
        var hash = base.GetHashCode();
        if (Owner != null)
        {
            hash ^= Owner.GetHashCode();
        }

        hash ^= Weight().GetHashCode();
        return hash;
    }

    internal override ChildShapeData Clone()
    {
        // MemberwiseClone already copies the weight; without the owner step below, both nodes
        // would share one owner object.
        var clone = (OptionNode) MemberwiseClone();
        if (owner != null)
        {
            clone.owner = owner.Clone();
        }

        return clone;
    }

    internal override NodeKind7 Kind
    {
        get
        {
            return NodeKind7.Option;
        }
    }

    /// <summary>
    /// Depends on MathUtil.IsPositive; a new node's weight is 0.0 until SetWeight is called.
    /// </summary>
    internal override bool IsWeightValid
    {
        get
        {
            return MathUtil.IsPositive(weight);
        }
    }

    [DisplayName]
    internal override ColorConverter4 Owner
    {
        get
        {
            return owner;
        }
    }

    internal override void SetOwner(ColorConverter4 value)
    {
        owner = value;
    }

    internal double Weight()
    {
        return weight;
    }

    internal void SetWeight(double weight)
    {
        this.weight = weight;
    }
}
