/*
 * Models the border-width shorthand, holding either one of three fixed keyword states or a
 * separate width for top, right, bottom and left. Side setters accept only keyword-free per-side
 * values, and getters wrap the stored side in the matching per-side type. Revision turns the state
 * into value text and collapses it to one value when IsUniform holds. ToCssString passes that text
 * to CssWriter with the property name. Equality compares the keyword and all four sides field by
 * field.
 */
using System;
using System.Diagnostics;

internal sealed class BorderWidth3 : IVersionedItem, ITextSerializer, System.IEquatable<IVersionedItem>, System.IEquatable<BorderWidth3>
{
    public const string Name = "border-width";

    /// <summary>
    /// Zero when the sides carry the value. Only the private constructor sets it, and the shown
    /// calls pass 1, 2 and 3. Being readonly, an instance never switches between the keyword form
    /// and the side form.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly byte keyword;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private BorderWidth2 top;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private BorderWidth2 right;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private BorderWidth2 bottom;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private BorderWidth2 left;

    private BorderWidth3(byte keyword)
    {
        this.keyword = keyword;
    }

    /// <summary>
    /// This state, with keyword 0 and every side Medium, is exactly what HashKey tests for.
    /// </summary>
    public BorderWidth3()
    {
        top = BorderWidth2.Medium;
        right = BorderWidth2.Medium;
        bottom = BorderWidth2.Medium;
        left = BorderWidth2.Medium;
    }

    public BorderWidth3(BorderWidth2 top, BorderWidth2 right, BorderWidth2 bottom, BorderWidth2 left)
    {
        this.top = top;
        this.right = right;
        this.bottom = bottom;
        this.left = left;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BorderWidth3 empty = new BorderWidth3();

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BorderWidth3 thin = new BorderWidth3(1);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BorderWidth3 medium = new BorderWidth3(2);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BorderWidth3 thick = new BorderWidth3(3);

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
    /// True only for keyword 0 with all four sides medium, as in the default constructor and empty.
    /// Every keyword instance returns false.
    /// </summary>
    public bool HashKey()
    {
        if (keyword == 0)
        {
            if (top.IsMedium() && right.IsMedium())
            {
                return bottom.IsMedium() && left.IsMedium();
            }
        }

        return false;
    }

    /// <summary>
    /// True only for keyword values 1 through 3.
    /// </summary>
    public bool IsStable()
    {
        if (keyword >= (byte)1)
        {
            return keyword <= (byte)3;
        }

        return false;
    }

    public BorderWidth4 GetTop()
    {
        return BorderWidth4.FromKeyword(top);
    }

    /// <summary>
    /// All four setters reject a value that is not keyword free with ArgumentException before
    /// assigning, so a failed set leaves the side unchanged.
    /// </summary>
    public void SetTop(BorderWidth4 value)
    {
        if (!value.IsKeywordFree()) throw new System.ArgumentException("Cannot set a global value", "value");
        top = value.GetWidthValue();
    }

    public BorderRightWidth GetRight()
    {
        return BorderRightWidth.FromKeyword(right);
    }

    public void SetRight(BorderRightWidth value)
    {
        if (!value.IsKeywordFree()) throw new System.ArgumentException("Cannot set a global value", "value");
        right = value.GetWidthValue();
    }

    public BorderWidth5 GetBottom()
    {
        return BorderWidth5.FromValue(bottom);
    }

    public void SetBottom(BorderWidth5 value)
    {
        if (!value.IsKeywordFree()) throw new System.ArgumentException("Cannot set a global value", "value");
        bottom = value.GetWidthValue();
    }

    public BorderLeftWidth GetLeft()
    {
        return BorderLeftWidth.FromValue(left);
    }

    public void SetLeft(BorderLeftWidth value)
    {
        if (!value.IsKeywordFree()) throw new System.ArgumentException("Cannot set a global value", "value");
        left = value.GetWidthValue();
    }

    /// <summary>
    /// The HashKey state and the keyword states count as uniform without comparing sides. Otherwise
    /// ValueValidator.AllEqual decides over the four sides.
    /// </summary>
    public bool IsUniform()
    {
        if (!HashKey())
        {
            if (!IsStable())
            {
                return ValueValidator.AllEqual(new BorderWidth2[4]
                {
                    top,
                    right,
                    bottom,
                    left
                });
            }
        }

        return true;
    }

    /// <summary>
    /// Four equal sides print as one value. Any difference prints all four, space-separated, in
    /// top, right, bottom, left order.
    /// </summary>
    public string Revision()
    {
        if (IsUniform())
        {
            return top.Describe();
        }

        return string.Format("{0} {1} {2} {3}", top.Describe(), right.Describe(), bottom.Describe(), left.Describe());
    }

    public string ToCssString(FormatOptions options)
    {
        return CssWriter.WriteDeclaration(Name, Revision(), options);
    }

    public void ToCssString(FormatOptions options, System.IO.TextWriter writer)
    {
        CssWriter.WriteDeclaration(Name, Revision(), options, writer);
    }

    /// <summary>
    /// The reference check covers two nulls and the same object, and a single null is unequal.
    /// Otherwise the keyword and every side must match by their type's ==.
    /// </summary>
    private static bool AreEqual(BorderWidth3 a, BorderWidth3 b)
    {
        if ((object)a == b)
        {
            return true;
        }

        if ((object)b == null)
        {
            return false;
        }

        if ((object)a == null)
        {
            return false;
        }

        if (a.keyword == b.keyword && a.top == b.top && a.right == b.right && a.bottom == b.bottom)
        {
            return a.left == b.left;
        }

        return false;
    }

    public bool Equals(BorderWidth3 other)
    {
        return AreEqual(this, other);
    }

    bool System.IEquatable<IVersionedItem>.Equals(IVersionedItem other)
    {
        return Equals((object)other);
    }

    /// <summary>
    /// Objects of other types become null through the as cast, so AreEqual returns false because
    /// this is not null.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (ValueValidator.IsNull(obj))
        {
            return false;
        }

        BorderWidth3 other = obj as BorderWidth3;
        return AreEqual(this, other);
    }

    public static bool operator ==(BorderWidth3 a, BorderWidth3 b)
    {
        return AreEqual(a, b);
    }

    public static bool operator !=(BorderWidth3 a, BorderWidth3 b)
    {
        return !AreEqual(a, b);
    }

    /// <summary>
    /// Negative lengths throw ArgumentOutOfRangeException. Otherwise each side gets a width
    /// converted from the same length.
    /// </summary>
    public static BorderWidth3 FromArray(CssLength2 length)
    {
        if (length.IsNegative())
        {
            throw new System.ArgumentOutOfRangeException("length");
        }

        BorderWidth2 topWidth = BorderWidth2.FromLength(length);
        BorderWidth2 rightWidth = BorderWidth2.FromLength(length);
        BorderWidth2 bottomWidth = BorderWidth2.FromLength(length);
        BorderWidth2 leftWidth = BorderWidth2.FromLength(length);
        return new BorderWidth3(topWidth, rightWidth, bottomWidth, leftWidth);
    }

    /// <summary>
    /// Copies one width to every side, with no range check, unlike FromArray.
    /// </summary>
    public static BorderWidth3 FromSingle(BorderWidth2 width)
    {
        BorderWidth2 topWidth = width;
        BorderWidth2 rightWidth = width;
        BorderWidth2 bottomWidth = width;
        BorderWidth2 leftWidth = width;
        return new BorderWidth3(topWidth, rightWidth, bottomWidth, leftWidth);
    }
}
