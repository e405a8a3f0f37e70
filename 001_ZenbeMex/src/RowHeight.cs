using System.Diagnostics;

/// <summary>
/// Represents the specification of the height of a row or the line in some text.
/// </summary>
internal sealed class RowHeight : ZenbeMex.InternableComplexAttr, INode
{
    // Methods
    internal RowHeight(ZenbeMex.HeightRule heightRule, int height)
    {
        // The rule is set first so the height setter can adjust it. A zero height forces Auto, and
        // a nonzero height turns Auto into AtLeast. For example, (Auto, 20) ends as AtLeast with
        // height 20.
        SetHeightRule(heightRule);
        SetHeightValue(height);
    }

    internal ZenbeMex.HeightRule GetHeightRule()
    {
        return heightRule;
    }

    internal void SetHeightRule(ZenbeMex.HeightRule value)
    {
        NotifyChanging();
        heightRule = value;

        if (value == ZenbeMex.HeightRule.Auto)
        {
            // Height value should not have any meaning when height rule is Auto.
            // We reset height to 0 upon switching to Auto to prevent clients from having atrifacts left.
            height = 0;
        }
    }

    internal int GetHeightValue()
    {
        return this.heightRule == ZenbeMex.HeightRule.Auto ? 0 : this.height;
    }

    internal void SetHeightValue(int value)
    {
        NotifyChanging();

        if (value == 0)
        {
            // Height rule should not have any meaning when the height is 0.
            // We change rule to Auto upon switching height to 0 to prevent clients from having artifacts left. 
            heightRule = ZenbeMex.HeightRule.Auto;
        }
        else if (this.heightRule == ZenbeMex.HeightRule.Auto)
        {
            // If number of points changes from 0 to N then switch rule from Auto to AtLeast.
            heightRule = ZenbeMex.HeightRule.AtLeast;
        }

        height = value;
    }

    public RowHeight Clone()
    {
        // A shallow copy is enough because both fields are value types.
        return (RowHeight)MemberwiseClone();
    }

    bool INode.IsLeaf()
    {
        return false;
    }

    INode INode.Parent()
    {
        // Each call returns a new copy, not a shared instance.
        return this.Clone();
    }

    public bool IsEqualTo(RowHeight other)
    {
        return height == other.height && heightRule == other.heightRule;
    }

    public override bool Equals(object obj)
    {
        if (obj == null || GetType() != obj.GetType())
        {
            return false;
        }

        return this.IsEqualTo((RowHeight)obj);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            // The hash uses the same two fields that equality compares, so equal values hash
            // alike.
            return (this.height.GetHashCode() * 397) ^ this.heightRule.GetHashCode();
        }
    }

    // Fields
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ZenbeMex.HeightRule heightRule;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int height;
}
