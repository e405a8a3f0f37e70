/*
 * Holds the CSS margin shorthand in one of two forms. It is either one of the global keywords or
 * four side lengths. Setters and the side-value constructor reject global values, so a keyword and
 * explicit side lengths never mix. Revision picks the shortest text form: "0", a keyword, one
 * length, or all four lengths. The serializers and equality are built on that form and on the
 * stored fields.
 */
using System;
using System.Diagnostics;
using System.IO;

/// <summary>
/// Represents the "margin" shorthand property.
/// </summary>
internal sealed class Margin2 : IVersionedItem, ITextSerializer, IEquatable<IVersionedItem>, IEquatable<Margin2>
{
    public const string Name = "margin";

    /// <summary>
    /// 0 means the side lengths are used. 1, 2 and 3 stand for inherit, initial and unset, as the
    /// switch in Revision spells out.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly byte keyword;

    /// <summary>
    /// Each side starts at CssLength.Zero until a constructor or setter replaces it.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private CssLength top = CssLength.Zero;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private CssLength right = CssLength.Zero;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private CssLength bottom = CssLength.Zero;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private CssLength left = CssLength.Zero;

    /// <summary>
    /// Initializes a new instance of the <see cref="Margin2"/> class.
    /// </summary>
    public Margin2()
    {
        keyword = 0;
    }

    /// <summary>
    /// Used only for the static keyword instances, so the sides keep their Zero defaults.
    /// </summary>
    private Margin2(byte keyword)
    {
        this.keyword = keyword;
    }

    private Margin2(CssLength top, CssLength right, CssLength bottom, CssLength left)
    {
        keyword = 0;
        this.top = top;
        this.right = right;
        this.bottom = bottom;
        this.left = left;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Margin2"/> class from the four side values.
    /// </summary>
    /// <param name="top">The top margin.</param>
    /// <param name="right">The right margin.</param>
    /// <param name="bottom">The bottom margin.</param>
    /// <param name="left">The left margin.</param>
    public Margin2(MarginTopValue top, MarginRightValue right, MarginBottomValue bottom, LeftMarginValue left)
    {
        keyword = 0;
        // Any side carrying a global keyword makes the whole shorthand invalid, because a keyword
        // can only apply to the shorthand as a whole.
        if (top.IsStable() || right.IsStable() || left.IsStable() || bottom.IsStable())
        {
            throw new ArgumentException("All specified margin values should not have global state");
        }

        this.top = top.GetLocalValue();
        this.right = right.GetLocalValue();
        this.bottom = bottom.GetLocalValue();
        this.left = left.GetLocalValue();
    }

    /// <summary>
    /// Built with keyword 0, so it is not a global keyword and its text comes from its side
    /// lengths.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly Margin2 Zero = new Margin2((byte)0);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly Margin2 Inherit = new Margin2((byte)1);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly Margin2 Initial = new Margin2((byte)2);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly Margin2 Unset = new Margin2((byte)3);

    public string Version()
    {
        return Name;
    }

    public bool IsDeprecated()
    {
        return false;
    }

    public ValueKind Origin()
    {
        return ValueKind.Shorthand;
    }

    /// <summary>
    /// True only for a non-keyword value whose four sides all report IsNone. Revision then writes
    /// "0".
    /// </summary>
    public bool HashKey()
    {
        return keyword == 0
            && top.IsNone()
            && right.IsNone()
            && bottom.IsNone()
            && left.IsNone();
    }

    /// <summary>
    /// Gets whether the value is one of the global keywords.
    /// </summary>
    public bool IsStable()
    {
        return keyword >= 1 && keyword <= 3;
    }

    public bool IsAuto()
    {
        // All four sides must match. A mix of hundred-percent and other sides returns false.
        return top.IsHundredPercent()
            && right.IsHundredPercent()
            && bottom.IsHundredPercent()
            && left.IsHundredPercent();
    }

    public MarginTopValue GetTop()
    {
        return MarginTopValue.FromValue(top);
    }

    public void SetTop(MarginTopValue value)
    {
        // Global values are rejected here, as in the constructor, to keep the keyword and the side
        // lengths separate.
        if (value.IsStable())
        {
            throw new ArgumentException(string.Format("Specified {0} should not contain a Global value", "margin-top"), nameof(value));
        }

        top = value.GetLocalValue();
    }

    public MarginRightValue GetRight()
    {
        return MarginRightValue.Create(right);
    }

    public void SetRight(MarginRightValue value)
    {
        if (value.IsStable())
        {
            throw new ArgumentException(string.Format("Specified {0} should not contain a Global value", "margin-right"), nameof(value));
        }

        right = value.GetLocalValue();
    }

    public MarginBottomValue GetBottom()
    {
        return MarginBottomValue.FromValue(bottom);
    }

    public void SetBottom(MarginBottomValue value)
    {
        if (value.IsStable())
        {
            throw new ArgumentException(string.Format("Specified {0} should not contain a Global value", "margin-bottom"), nameof(value));
        }

        bottom = value.GetLocalValue();
    }

    public LeftMarginValue GetLeft()
    {
        return LeftMarginValue.FromValue(left);
    }

    public void SetLeft(LeftMarginValue value)
    {
        if (value.IsStable())
        {
            throw new ArgumentException(string.Format("Specified {0} should not contain a Global value", "margin-left"), nameof(value));
        }

        left = value.GetLocalValue();
    }

    /// <summary>
    /// Gets the textual value of the property.
    /// </summary>
    public string Revision()
    {
        // Checked first, so a value that qualifies as "0" never reaches the keyword or length
        // branches.
        if (HashKey())
        {
            return "0";
        }

        if (IsStable())
        {
            switch (keyword)
            {
                case 1:
                    return "inherit";
                case 2:
                    return "initial";
                case 3:
                    return "unset";
            }

            // The switch covers every value from 1 to 3 that IsStable accepts.
            throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", keyword));
        }

        if (IsAuto())
        {
            // All four sides are equal in this case, so the top length stands for the whole
            // shorthand.
            return top.ToCssString();
        }

        // Collapses to one length only when no side is hundred percent and all four are equal. For
        // example, four equal lengths produce a single token, while one differing side falls
        // through.
        if (!top.IsHundredPercent() && !right.IsHundredPercent() && !bottom.IsHundredPercent() && !left.IsHundredPercent()
            && ValueValidator.AllEqual(new CssLength[] { top, right, bottom, left }))
        {
            return top.ToCssString();
        }

        // Sides are written in CSS shorthand order: top, right, bottom, left. Lengths are
        // separated by single spaces.
        return top.ToCssString() + " " + right.ToCssString() + " " + bottom.ToCssString() + " " + left.ToCssString();
    }

    public string Serialize(FormatOptions options)
    {
        // Uses the same text as Revision, so serialized output matches the single-value and
        // keyword collapsing.
        return CssWriter.WriteDeclaration(Name, Revision(), options);
    }

    public void Serialize(FormatOptions options, TextWriter writer)
    {
        CssWriter.WriteDeclaration(Name, Revision(), options, writer);
    }

    /// <summary>
    /// Null is equal only to null. Two instances are otherwise compared field by field.
    /// </summary>
    private static bool AreEqual(Margin2 first, Margin2 second)
    {
        if (ReferenceEquals(first, second))
        {
            return true;
        }

        if (ReferenceEquals(second, null))
        {
            return false;
        }

        if (ReferenceEquals(first, null))
        {
            return false;
        }

        // The keyword is compared as well, so a keyword instance never equals a side-length
        // instance whose lengths happen to match.
        return first.keyword == second.keyword
            && first.top == second.top
            && first.right == second.right
            && first.bottom == second.bottom
            && first.left == second.left;
    }

    public bool Equals(Margin2 other)
    {
        return AreEqual(this, other);
    }

    bool IEquatable<IVersionedItem>.Equals(IVersionedItem other)
    {
        // Goes through Equals(object), so an IVersionedItem that is not a Margin2 compares
        // unequal.
        return Equals((object)other);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        // Any other type casts to null, and AreEqual then returns false.
        return AreEqual(this, obj as Margin2);
    }

    public static bool operator ==(Margin2 first, Margin2 second)
    {
        return AreEqual(first, second);
    }

    public static bool operator !=(Margin2 first, Margin2 second)
    {
        return !AreEqual(first, second);
    }

    /// <summary>
    /// All four sides get the same length, so Revision writes one length unless that length is
    /// hundred percent.
    /// </summary>
    public static Margin2 FromUniform(CssLength value)
    {
        return new Margin2(value, value, value, value);
    }

    public static Margin2 FromMarginValue(CssLength2 value)
    {
        // The converted length is shared by all four sides.
        CssLength length = CssLength.CreateMargin(value);
        return new Margin2(length, length, length, length);
    }

    public static Margin2 CreateDefault()
    {
        CssLength length = CssLength.Full;
        return new Margin2(length, length, length, length);
    }
}
