/*
 * Holds the four border side lengths of a box and an optional corner radius. Create rejects
 * percentage and negative sides and turns a default radius into null before calling the unchecked
 * private constructor, while the public constructor gives zero sides and no radius. Every equality
 * path, including both operators and the interface overloads, goes through data_equals, which
 * compares the four sides and then the radius. The radius is the only field that can change after
 * construction, through SetImportant.
 */
using System;
using System.ComponentModel;
using GalnoRas.HtmlCss.Css.DataTypes;

internal sealed class BorderEdges : IRecord, IIdentifier, IEquatable<IIdentifier>, IEquatable<BorderEdges>
{
    private readonly CssLength2 top;
    private readonly CssLength2 right;
    private readonly CssLength2 bottom;
    private readonly CssLength2 left;
    /// <summary>
    /// The only mutable field; SetImportant replaces it, and null means no radius is present.
    /// </summary>
    private BorderRadius radius;

    public BorderEdges()
    {
        top = right = bottom = left = CssLength2.Zero;
        radius = null;
    }

    private BorderEdges(CssLength2 top, CssLength2 right, CssLength2 bottom, CssLength2 left, BorderRadius radius) //direct creation, no checks
    {
        this.top = top;
        this.right = right;
        this.bottom = bottom;
        this.left = left;
        this.radius = radius;
    }

    /// <summary>
    /// True only for the state the public constructor produces: every side default and no radius.
    /// ToString uses it to choose its short fixed text.
    /// </summary>
    public bool IsValid()
    {
        return top.IsDefault()
            && right.IsDefault()
            && bottom.IsDefault()
            && left.IsDefault()
            && radius == null;
    }

    public CssLength2 this[Side side]
    {
        get
        {
            switch (side)
            {
                case Side.Top:
                    return top;
                case Side.Right:
                    return right;
                case Side.Bottom:
                    return bottom;
                case Side.Left:
                    return left;
                default:
                    // Side values outside the four named members end here; the exception carries
                    // the raw numeric value and the enum type.
                    throw new InvalidEnumArgumentException(StringTable.Lookup(678489405), (int)side, side.GetType());
            }
        }
    }

    public BorderRadius GetImportant()
    {
        return radius;
    }

    public void SetImportant(BorderRadius value)
    {
        radius = value;
    }

    public override string ToString()
    {
        if (IsValid())
        {
            return StringTable.Lookup(678489354);
        }

        // Radius text is appended only for a non-null, non-default radius, so edges with sides set
        // but no radius fill the last format slot with an empty string.
        string suffix = radius != null && !radius.IsDefault()
            ? string.Concat(StringTable.Lookup(678489371), radius.CssText)
            : string.Empty;

        return string.Format(StringTable.Lookup(678489365), top.ToString(), right.ToString(), bottom.ToString(), left.ToString(), suffix);
    }

    private static bool data_equals(BorderEdges left, BorderEdges right)
    {
        if (Object.ReferenceEquals(left, right))
        {
            return true;
        }

        if (Object.ReferenceEquals(left, null) || Object.ReferenceEquals(right, null))
        {
            return false;
        }

        // Both arguments are non-null here; sides use CssLength2 equality and the radius uses the
        // BorderRadius == operator.
        bool sidesEqual = left.top == right.top
            && left.right == right.right
            && left.bottom == right.bottom
            && left.left == right.left;
        bool radiusEqual = left.radius == right.radius;

        bool result = sidesEqual & radiusEqual;

        return result;
    }

    public bool Equals(BorderEdges other)
    {
        return BorderEdges.data_equals(this, other);
    }

    bool IEquatable<IIdentifier>.Equals(IIdentifier other)
    {
        return EqualsEdges(other);
    }

    public bool EqualsEdges(IIdentifier other)
    {
        // An argument that is not a BorderEdges becomes null through the as cast, which
        // data_equals then reports as unequal.
        var oo = other as BorderEdges;
        return BorderEdges.data_equals(this, oo);
    }

    public bool IsSameAs(IRecord other)
    {
        var oo = other as BorderEdges;
        return BorderEdges.data_equals(this, oo);
    }

    public override bool Equals(Object obj)
    {
        if (obj == null)
        {
            return false;
        }

        BorderEdges otherModel = obj as BorderEdges;
        return BorderEdges.data_equals(this, otherModel);
    }

    /// <summary>
    /// Operators go straight to data_equals, so two null operands compare equal and a single null
    /// operand compares unequal without any instance call.
    /// </summary>
    public static bool operator == (BorderEdges left, BorderEdges right)
    {
        return BorderEdges.data_equals(left, right);
    }

    public static bool operator != (BorderEdges left, BorderEdges right)
    {
        return !BorderEdges.data_equals(left, right);
    }

    public static BorderEdges Create(CssLength2 top, CssLength2 right, CssLength2 bottom, CssLength2 left, BorderRadius radius)
    {
        // Sides are checked in top, right, bottom, left order, each for percentage before
        // negativity; the first failing check throws, so a negative top is reported even when
        // later sides are also bad.
        if (top.IsPercentage())
        {
            throw new ArgumentOutOfRangeException(StringTable.Lookup(678489461), top.GetValue(), StringTable.Lookup(678489410));
        }
        if (top.IsNegative())
        {
            throw new ArgumentOutOfRangeException(StringTable.Lookup(678489274), top.GetValue(), StringTable.Lookup(678489271));
        }
        if (right.IsPercentage())
        {
            throw new ArgumentOutOfRangeException(StringTable.Lookup(678489232), right.GetValue(), StringTable.Lookup(678489410));
        }
        if (right.IsNegative())
        {
            throw new ArgumentOutOfRangeException(StringTable.Lookup(678489325), right.GetValue(), StringTable.Lookup(678489271));
        }
        if (bottom.IsPercentage())
        {
            throw new ArgumentOutOfRangeException(StringTable.Lookup(678489338), bottom.GetValue(), StringTable.Lookup(678489410));
        }
        if (bottom.IsNegative())
        {
            throw new ArgumentOutOfRangeException(StringTable.Lookup(678489335), bottom.GetValue(), StringTable.Lookup(678489271));
        }
        if (left.IsPercentage())
        {
            throw new ArgumentOutOfRangeException(StringTable.Lookup(678489292), left.GetValue(), StringTable.Lookup(678489410));
        }
        if (left.IsNegative())
        {
            throw new ArgumentOutOfRangeException(StringTable.Lookup(678489305), left.GetValue(), StringTable.Lookup(678489271));
        }
        // A radius reporting IsImportant is rejected, while a default radius is dropped to null so
        // that default radius and no radius are one state for IsValid, ToString and equality.
        if (radius != null && radius.IsImportant())
        {
            throw new ArgumentException(StringTable.Lookup(678489302), StringTable.Lookup(678489104));
        }
        if (radius != null && radius.IsDefault())
        {
            radius = null;
        }

        return new BorderEdges(top, right, bottom, left, radius);
    }
}
