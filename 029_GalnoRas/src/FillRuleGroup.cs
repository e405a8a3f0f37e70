/*
 * Represents a fill rule with an ordered list of shape value pairs, which starts with the single
 * shape given to a constructor. The rule is checked against the defined enum values in the
 * two-argument constructor and in SetFillRule. ToString writes the shapes comma-separated and
 * prefixes 'evenodd, ' for that rule. Every Equals overload, IsSameAs and both operators go
 * through one AreEqual helper, which compares the rule and then the shapes pairwise in order.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Text;

internal sealed class FillRuleGroup : IRecord, IIdentifier, IEquatable<IIdentifier>, IEquatable<FillRuleGroup>
{
    private FillRule _fillRule;

    private readonly NonEmptyList2<ValuePair2> _shapes;

    /// <summary>
    /// Leaves the fill rule at the default value of the enum.
    /// </summary>
    public FillRuleGroup(ValuePair2 shape)
    {
        this._shapes = new NonEmptyList2<ValuePair2>(shape);
    }

    public FillRuleGroup(FillRule fillRule, ValuePair2 shape)
    {
        // Undefined numeric values cast into FillRule are rejected here before anything is stored.
        if (!Enum.IsDefined(fillRule.GetType(), fillRule))
        {
            throw new InvalidEnumArgumentException("mode", (int)((byte)fillRule), fillRule.GetType());
        }
        this._fillRule = fillRule;
        this._shapes = new NonEmptyList2<ValuePair2>(shape);
    }

    public FillRule GetFillRule()
    {
        return this._fillRule;
    }

    public void SetFillRule(FillRule value)
    {
        if (!Enum.IsDefined(value.GetType(), value))
        {
            throw new InvalidEnumArgumentException("value", (int)((byte)value), value.GetType());
        }
        this._fillRule = value;
    }

    public NonEmptyList2<ValuePair2> GetShapes()
    {
        return this._shapes;
    }

    public bool IsValid()
    {
        // Valid only when the rule is NonZero, the list holds exactly one shape, and that first
        // shape reports itself valid.
        return this._fillRule == FillRule.NonZero && this._shapes.Count == 1 && this._shapes.RemoveFirst().IsValid();
    }

    public override string ToString()
    {
        // The pooled builder collects the shape text. For EvenOdd with shapes A and B the final
        // text is 'evenodd, A, B'; for NonZero with A alone it is 'A'.
        StringBuilder builder = StringBuilderPool.RentBuilder();
        builder.Append(this._shapes.RemoveFirst().ToString());
        // Starts at 1 because the first shape was appended above without a leading separator.
        for (int i = 1; i < this._shapes.Count; i++)
        {
            builder.Append(", ");
            builder.Append(this._shapes[i].ToString());
        }
        return string.Format(CultureInfo.InvariantCulture, "{0}{1}", this._fillRule == FillRule.EvenOdd ? "evenodd, " : string.Empty, StringBuilderPool.ReturnBuilder(builder));
    }

    private static bool AreEqual(FillRuleGroup lhs, FillRuleGroup rhs)
    {
        // The reference check comes first, so identical instances and two nulls are equal without
        // further work.
        if ((object)lhs == (object)rhs)
        {
            return true;
        }
        if ((object)lhs == null || (object)rhs == null)
        {
            return false;
        }
        if (lhs._fillRule != rhs._fillRule)
        {
            return false;
        }
        if (lhs._shapes.Count != rhs._shapes.Count)
        {
            return false;
        }
        for (int i = 0; i < lhs._shapes.Count; i++)
        {
            ValuePair2 left = lhs._shapes[i];
            ValuePair2 right = rhs._shapes[i];
            // Shapes are compared by position, so the same shapes in a different order count as
            // unequal.
            if (left != right)
            {
                return false;
            }
        }
        return true;
    }

    public bool Equals(FillRuleGroup other)
    {
        return FillRuleGroup.AreEqual(this, other);
    }

    public bool Equals(IIdentifier other)
    {
        FillRuleGroup group = other as FillRuleGroup;
        return FillRuleGroup.AreEqual(this, group);
    }

    public bool IsSameAs(IRecord other)
    {
        FillRuleGroup group = other as FillRuleGroup;
        return FillRuleGroup.AreEqual(this, group);
    }

    public override bool Equals(object obj)
    {
        FillRuleGroup group = obj as FillRuleGroup;
        return FillRuleGroup.AreEqual(this, group);
    }

    public static bool operator ==(FillRuleGroup lhs, FillRuleGroup rhs)
    {
        return FillRuleGroup.AreEqual(lhs, rhs);
    }

    public static bool operator !=(FillRuleGroup lhs, FillRuleGroup rhs)
    {
        return !FillRuleGroup.AreEqual(lhs, rhs);
    }
}
