using System;
using System.Diagnostics.CodeAnalysis;

/// @x Represents the border-color shorthand property ([CSS Backgrounds 3](https://drafts.csswg.org/css-backgrounds-3/#border-color)).
internal sealed class BorderColor : ITextNode, ITextSerializer, IEquatable<ITextNode>, IEquatable<BorderColor>
{
    /// @x The name of this property.
    public const string Name = "border-color";

    /// <summary>
    /// Mode 0 means the four side colours are used. Modes 1 to 3 are the keyword singletons, whose
    /// private constructor leaves the sides unassigned.
    /// </summary>
    private readonly byte mode;

    private CssColor top;
    private CssColor right;
    private CssColor bottom;
    private CssColor left;

    /// @x Initializes a new instance of this type.
    public BorderColor()
    {
        // A new declaration starts with every side set to CurrentColor2.
        top = CssColor.CurrentColor2;
        right = CssColor.CurrentColor2;
        bottom = CssColor.CurrentColor2;
        left = CssColor.CurrentColor2;
    }

    private BorderColor(byte value) => mode = value;

    /// @x Initializes a new instance of this type.
    /// @param top Top.
    /// @param right Right.
    /// @param bottom Bottom.
    /// @param left Left.
    public BorderColor(CssColor top, CssColor right, CssColor bottom, CssColor left)
    {
        this.top = top;
        this.right = right;
        this.bottom = bottom;
        this.left = left;
    }

    /// @x Initializes a new instance of this type.
    /// @param top Top.
    /// @param right Right.
    /// @param bottom Bottom.
    /// @param left Left.
    public BorderColor(PackedColor top, PackedColor right, PackedColor bottom, PackedColor left)
    {
        this.top = CssColor.FromPacked(top);
        this.right = CssColor.FromPacked(right);
        this.bottom = CssColor.FromPacked(bottom);
        this.left = CssColor.FromPacked(left);
    }

    /// @x Initializes a new instance of this type.
    /// @param top Top.
    /// @param right Right.
    /// @param bottom Bottom.
    /// @param left Left.
    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2")]
    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "3")]
    public BorderColor(BorderTopColor top, BorderRightColorProperty right, BorderBottomColor bottom, BorderColor2 left)
    {
        // All four sides are checked before any is stored. A side whose value carries a keyword
        // throws ArgumentException.
        if (((CssValueBase)top).HasKeyword)
            throw new ArgumentException(StringTable.Lookup(678579124), StringTable.Lookup(678578572));
        if (((CssValueBase)right).HasKeyword)
            throw new ArgumentException(StringTable.Lookup(678579124), StringTable.Lookup(678578585));
        if (((CssValueBase)bottom).HasKeyword)
            throw new ArgumentException(StringTable.Lookup(678579124), StringTable.Lookup(678578582));
        if (((CssValueBase)left).HasKeyword)
            throw new ArgumentException(StringTable.Lookup(678579124), StringTable.Lookup(678578659));

        this.top = top.GetValue();
        this.right = right.GetValue();
        this.bottom = bottom.GetValue();
        this.left = left.GetValue();
    }

    public static readonly BorderColor Default = new BorderColor();

    /// <summary>
    /// These three are the only instances with a nonzero mode. CssText uses the same string-table
    /// entries for them as TextAlignLast uses for its values 7 to 9.
    /// </summary>
    public static readonly BorderColor Mode1 = new BorderColor((byte)0x1);

    public static readonly BorderColor Mode2 = new BorderColor((byte)0x2);

    public static readonly BorderColor Mode3 = new BorderColor((byte)0x3);

    /// <summary>
    /// The same entry is used by both Serialize overloads, so the written tag and the collection
    /// key match.
    /// </summary>
    public string PropertyName => StringTable.Lookup(678576073);

    public bool HasContent => false;

    public ValueKind2 ValueKind => ValueKind2.Shorthand;

    /// <summary>
    /// Default needs mode 0 and IsMissing on all four sides.
    /// </summary>
    public bool IsDefault
        => mode == 0
        && top.IsMissing()
        && right.IsMissing()
        && bottom.IsMissing()
        && left.IsMissing();

    public bool IsKeyword
        => mode >= 0x1 && mode <= 0x3;

    /// @returns \c true if all sub-properties are defined; otherwise \c false.
    public bool IsAllSet()
        => top.IsDefined() && right.IsDefined() && bottom.IsDefined() && left.IsDefined();

    /// @returns \c true if the value can be written as a single color; otherwise \c false.
    public bool IsUniform()
    {
        return
            IsDefault
            || IsKeyword
            || Validation.AllEqual(new CssColor[] { top, right, bottom, left });
    }

    /// @returns The top.
    public BorderTopColor Top() => BorderTopColor.FromColor(top);

    /// @x Sets the specified value to the top.
    public void SetTop(BorderTopColor value)
    {
        // A keyword value throws before the field is written, so a failed set leaves the side
        // unchanged.
        if (((CssValueBase)value).HasKeyword)
            throw new ArgumentException(string.Format(StringTable.Lookup(678590122), StringTable.Lookup(678574663)), StringTable.Lookup(678578680));
        top = value.GetValue();
    }

    /// @returns The right.
    public BorderRightColorProperty Right() => BorderRightColorProperty.FromValue(right);

    /// @x Sets the specified value to the right.
    public void SetRight(BorderRightColorProperty value)
    {
        if (((CssValueBase)value).HasKeyword)
            throw new ArgumentException(string.Format(StringTable.Lookup(678590122), StringTable.Lookup(678575751)), StringTable.Lookup(678578677));
        right = value.GetValue();
    }

    /// @returns The bottom.
    public BorderBottomColor Bottom() => BorderBottomColor.FromValue(bottom);

    /// @x Sets the specified value to the bottom.
    public void SetBottom(BorderBottomColor value)
    {
        if (((CssValueBase)value).HasKeyword)
            throw new ArgumentException(string.Format(StringTable.Lookup(678590122), StringTable.Lookup(678574174)), StringTable.Lookup(678578626));
        bottom = value.GetValue();
    }

    /// @returns The left.
    public BorderColor2 Left() => BorderColor2.FromValue(left);

    /// @x Sets the specified value to the left.
    public void SetLeft(BorderColor2 value)
    {
        if (((CssValueBase)value).HasKeyword)
            throw new ArgumentException(string.Format(StringTable.Lookup(678590122), StringTable.Lookup(678574318)), StringTable.Lookup(678578655));
        left = value.GetValue();
    }

    public string CssText
    {
        get
        {
            // The order matters here. IsUniform is also true for default and keyword instances, so
            // testing it first would print the top colour for them.
            if (IsDefault)
            {
                return CssColor.CurrentColor2.ToCss();
            }
            else if (IsKeyword)
            {
                switch (mode)
                {
                    case 0x1: return StringTable.Lookup(678468093);
                    case 0x2: return StringTable.Lookup(678468047);
                    case 0x3: return StringTable.Lookup(678467897);

                    // This cannot be reached, because IsKeyword already limits mode to 1 to 3.
                    default: throw new InvalidOperationException(string.Format(StringTable.Lookup(678560055), mode));
                }
            }
            else if (IsUniform())
            {
                // A uniform value prints only the top colour.
                return top.ToString();
            }
            else
            {
                // Four colours are written in top, right, bottom, left order.
                return string.Format
                (
                    StringTable.Lookup(678486634),
                    top.ToString(),
                    right.ToString(),
                    bottom.ToString(),
                    left.ToString()
                );
            }
        }
    }

    /// @returns The CSS representation of this instance.
    public override string ToString()
        => CssText;

    public string Serialize(LayoutState format)
        => MarkupWriter.RenderTag(StringTable.Lookup(678576073), CssText, format);
    public void Serialize(LayoutState format, System.IO.TextWriter writer)
        => MarkupWriter.WriteTag(StringTable.Lookup(678576073), CssText, format, writer);

    /// <summary>
    /// Equality compares the mode and the four side colours.
    /// </summary>
    private static bool AreEqual(BorderColor x, BorderColor y)
    {
        // The reference check comes first, so two nulls are equal and one null is not.
        if (Object.ReferenceEquals(x, y)) return true;
        if (Object.ReferenceEquals(y, null)) return false;
        if (Object.ReferenceEquals(x, null)) return false;

        return x.mode == y.mode && x.top == y.top && x.right == y.right && x.bottom == y.bottom && x.left == y.left;
    }

    /// @x Determines whether the specified <i>BorderColor</i> object is equal to this instance.
    /// @returns \c true or \c false.
    public bool Equals(BorderColor other) => AreEqual(this, other);

    /// <summary>
    /// This goes through Equals(object), so a node that is not a BorderColor compares false.
    /// </summary>
    bool System.IEquatable<ITextNode>.Equals(ITextNode other) => Equals((object)other);

    /// @x Determines whether the specified System.Object is equal to this instance.
    /// @returns \c true or \c false.
    /// @param obj The value to compare with this instance
    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1#")]
    public override bool Equals(object obj)
    {
        if (obj == null) return false;
        var other = obj as BorderColor;
        return AreEqual(this, other);
    }

    /// @x Checks whether two declarations are the same.
    public static bool operator ==(BorderColor x, BorderColor y) => AreEqual(x, y);

    /// @x Checks whether two declarations are not the same
    public static bool operator !=(BorderColor x, BorderColor y) => !AreEqual(x, y);

    /// @x Creates a declaration that uses one color for all sides.
    public static BorderColor FromValue(CssColor value)
    {
        // This goes through the checking constructor, so a per-side value that carries a keyword
        // throws ArgumentException.
        return new BorderColor
        (
            BorderTopColor.FromColor(value),
            BorderRightColorProperty.FromValue(value),
            BorderBottomColor.FromValue(value),
            BorderColor2.FromValue(value)
        );
    }

    /// @x Creates a declaration that uses one packed color for all sides.
    public static BorderColor FromRaw(PackedColor value)
    {
        // The packed value is converted separately for each side.
        return new BorderColor
        (
            BorderTopColor.FromColor(CssColor.FromPacked(value)),
            BorderRightColorProperty.FromValue(CssColor.FromPacked(value)),
            BorderBottomColor.FromValue(CssColor.FromPacked(value)),
            BorderColor2.FromValue(CssColor.FromPacked(value))
        );
    }
}
