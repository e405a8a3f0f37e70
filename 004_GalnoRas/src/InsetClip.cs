/*
 * Represents an inset clip shape: four side lengths held in top, right, bottom, left order plus an
 * optional BorderRadius3. Create checks every side and the radius and turns a radius whose HashKey
 * is true into null. ToString then prints the CSS-style inset(...) text, and the equality members
 * all route through AreEqual. Only the radius can change after construction, via SetBorderRadius.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using GalnoRas.Viewer.HtmlCss.Css.DataTypes;

internal sealed class InsetClip : IEquatableKey, IEquatableText, IEquatable<IEquatableText>, IEquatable<InsetClip>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly CssLength2 top;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly CssLength2 right;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly CssLength2 bottom;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly CssLength2 left;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private BorderRadius3 borderRadius;

    /// <summary>
    /// Every side gets the same CssLength2.aasc value and there is no radius, so this instance
    /// takes the "inset(0)" branch of ToString whenever aasc.HashKey() is true.
    /// </summary>
    public InsetClip()
    {
        CssLength2 zero = CssLength2.aasc;
        left = zero;
        bottom = zero;
        right = zero;
        top = zero;
        borderRadius = null;
    }

    private InsetClip(CssLength2 top, CssLength2 right, CssLength2 bottom, CssLength2 left, BorderRadius3 borderRadius)
    {
        this.top = top;
        this.right = right;
        this.bottom = bottom;
        this.left = left;
        this.borderRadius = borderRadius;
    }

    [SpecialName]
    public bool HashKey()
    {
        if (top.HashKey())
        {
            if (right.HashKey())
            {
                if (bottom.HashKey())
                {
                    if (left.HashKey())
                    {
                        return borderRadius == null;
                    }
                }
            }
        }

        return false;
    }

    [IndexerName("SideLength")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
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
            }

            // Reached only for values outside the four named Side members, such as a cast integer.
            throw new InvalidEnumArgumentException("side", (int)side, side.GetType());
        }
    }

    public BorderRadius3 GetBorderRadius()
    {
        return borderRadius;
    }

    /// <summary>
    /// Stores the value as given, without the global-value check or the null normalisation that
    /// Create applies, and changes the result of HashKey, ToString and equality afterwards.
    /// </summary>
    public void SetBorderRadius(BorderRadius3 value)
    {
        borderRadius = value;
    }

    public override string ToString()
    {
        if (HashKey())
        {
            return "inset(0)";
        }

        // The round clause is added only for a non-null radius whose HashKey is false. For sides
        // a, b, c, d and radius text r the output is "inset(a b c d round r)"; without it,
        // "inset(a b c d)".
        string round = borderRadius != null && !borderRadius.HashKey() ? " round " + borderRadius.Revision() : string.Empty;
        return string.Format("inset({0} {1} {2} {3}{4})", top.ToString(), right.ToString(), bottom.ToString(), left.ToString(), round);
    }

    /// <summary>
    /// Two nulls, or the same reference, count as equal, and exactly one null is unequal. Otherwise
    /// the four sides and the radius are compared with their own == operators.
    /// </summary>
    private static bool AreEqual(InsetClip first, InsetClip second)
    {
        if (ReferenceEquals(first, second))
        {
            return true;
        }

        if (ReferenceEquals(first, null) || ReferenceEquals(second, null))
        {
            return false;
        }

        bool sidesEqual = first.top == second.top && first.right == second.right && first.bottom == second.bottom && first.left == second.left;
        bool radiusEqual = first.borderRadius == second.borderRadius;
        // Non-short-circuit &: both comparisons have already been evaluated, and the result is
        // true only when both are.
        return sidesEqual & radiusEqual;
    }

    public bool Equals(InsetClip other)
    {
        return AreEqual(this, other);
    }

    bool IEquatable<IEquatableText>.Equals(IEquatableText other)
    {
        return EqualsOther(other);
    }

    public bool EqualsOther(IEquatableText other)
    {
        return AreEqual(this, other as InsetClip);
    }

    public bool KeyEquals(IEquatableKey other)
    {
        return AreEqual(this, other as InsetClip);
    }

    /// <summary>
    /// A non-InsetClip object becomes null through the as-cast, so AreEqual returns false for it.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        return AreEqual(this, obj as InsetClip);
    }

    public static bool operator ==(InsetClip left, InsetClip right)
    {
        return AreEqual(left, right);
    }

    public static bool operator !=(InsetClip left, InsetClip right)
    {
        return !AreEqual(left, right);
    }

    /// <summary>
    /// Checks each side in order, top, right, bottom, left, and throws on the first failure. A side
    /// fails when aasu() is true, which the message reports as non-zero unitless, or when aass() is
    /// true, which it reports as negative. The ArgumentOutOfRangeException carries the side's
    /// aasm() value.
    /// </summary>
    public static InsetClip Create(CssLength2 top, CssLength2 right, CssLength2 bottom, CssLength2 left, BorderRadius3 borderRadius)
    {
        if (top.aasu())
        {
            throw new ArgumentOutOfRangeException("top", top.aasm(), "Value cannot be non-zero unitless");
        }

        if (top.aass())
        {
            throw new ArgumentOutOfRangeException("top", top.aasm(), "Value cannot be negative");
        }

        if (right.aasu())
        {
            throw new ArgumentOutOfRangeException("right", right.aasm(), "Value cannot be non-zero unitless");
        }

        if (right.aass())
        {
            throw new ArgumentOutOfRangeException("right", right.aasm(), "Value cannot be negative");
        }

        if (bottom.aasu())
        {
            throw new ArgumentOutOfRangeException("bottom", bottom.aasm(), "Value cannot be non-zero unitless");
        }

        if (bottom.aass())
        {
            throw new ArgumentOutOfRangeException("bottom", bottom.aasm(), "Value cannot be negative");
        }

        if (left.aasu())
        {
            throw new ArgumentOutOfRangeException("left", left.aasm(), "Value cannot be non-zero unitless");
        }

        if (left.aass())
        {
            throw new ArgumentOutOfRangeException("left", left.aasm(), "Value cannot be negative");
        }

        // A radius for which IsStable() is true is rejected with ArgumentException; a null radius
        // skips this check.
        if (borderRadius != null && borderRadius.IsStable())
        {
            throw new ArgumentException("border-radius, is specified, cannot have a global value", "borderRadius");
        }

        // A radius whose HashKey is true is dropped, so it is stored as null, just as if none had
        // been given.
        if (borderRadius != null && borderRadius.HashKey())
        {
            borderRadius = null;
        }

        return new InsetClip(top, right, bottom, left, borderRadius);
    }
}
