/*
 * Models the four per-side widths of a border-width declaration, or one of three keyword presets,
 * and renders it as CSS text or as a tagged markup fragment. Each side is a LengthOrKeyword, and
 * the byte _type is 0 for side-based values and 1 to 3 for the Thin, Medium and Thick presets
 * built by the private constructor. IsUniform decides whether GetCssText collapses the output to
 * one value. Equality compares the type and all four sides.
 */
using System;

internal sealed class BorderWidth : ITextNode, ITextSerializer, IEquatable<ITextNode>, IEquatable<BorderWidth>
{
    public const string Name = "border-width";

    /// <summary>
    /// 0 for values built from sides; 1, 2 and 3 for the Thin, Medium and Thick presets, which
    /// IsSupported tests for.
    /// </summary>
    private readonly byte _type;

    private LengthOrKeyword _top;

    private LengthOrKeyword _right;

    private LengthOrKeyword _bottom;

    private LengthOrKeyword _left;

    private BorderWidth(byte type)
    {
        this._type = type;
    }

    /// <summary>
    /// Default instance: every side starts as LengthOrKeyword.Initial, with _type left at 0.
    /// </summary>
    public BorderWidth()
    {
        this._top = this._right = this._bottom = this._left = LengthOrKeyword.Initial;
    }

    public BorderWidth(LengthOrKeyword top, LengthOrKeyword right, LengthOrKeyword bottom, LengthOrKeyword left)
    {
        this._top = top;
        this._right = right;
        this._bottom = bottom;
        this._left = left;
    }

    public static readonly BorderWidth Default = new BorderWidth();
   
    public static readonly BorderWidth Thin = new BorderWidth(1);
   
    public static readonly BorderWidth Medium = new BorderWidth(2);
   
    public static readonly BorderWidth Thick = new BorderWidth(3);
   
    public string GetKeyword()
    {
        return "border-width";
    }

    public bool HasContent()
    {
        return false;
    }

    public ValueKind2 GetValueKind()
    {
        return ValueKind2.BorderWidth;
    }

    /// <summary>
    /// True only for a side-based value whose four sides all report IsKeyword; a preset never
    /// qualifies because its _type is nonzero.
    /// </summary>
    public bool IsInherit()
    {
        return this._type == 0 && this._top.IsKeyword() && this._right.IsKeyword() && this._bottom.IsKeyword() && this._left.IsKeyword();
    }

    public bool IsSupported()
    {
        return this._type >= 1 && this._type <= 3;
    }

    public BorderTopWidth GetTop()
    {
        return BorderTopWidth.FromInternal(this._top);
    }

    public void SetTop(BorderTopWidth value)
    {
        // Values that are not plain are rejected with ArgumentException before being unwrapped;
        // the other three setters make the same check.
        if (!value.IsPlain())
        {
            throw new ArgumentException("Value must be length or unsupported value", StringTable.Lookup(678580006));
        }

        this._top = value.RequireData();
    }

    public BorderRightWidth GetRight()
    {
        return BorderRightWidth.FromKeyword(this._right);
    }

    public void SetRight(BorderRightWidth value)
    {
        if (!value.IsPlain())
        {
            throw new ArgumentException("Value must be length or unsupported value", StringTable.Lookup(678580019));
        }

        this._right = value.RequireData();
    }

    public BorderColor3 GetBottom()
    {
        return BorderColor3.FromValue(this._bottom);
    }

    public void SetBottom(BorderColor3 value)
    {
        if (!value.IsPlain())
        {
            throw new ArgumentException("Value must be length or unsupported value", StringTable.Lookup(678579976));
        }

        this._bottom = value.RequireData();
    }

    public BorderLeftWidth GetLeft()
    {
        return BorderLeftWidth.FromKind(this._left);
    }

    public void SetLeft(BorderLeftWidth value)
    {
        if (!value.IsPlain())
        {
            throw new ArgumentException("Value must be length or unsupported value", StringTable.Lookup(678579973));
        }

        this._left = value.RequireData();
    }

    /// <summary>
    /// Presets and all-keyword values count as uniform without comparing sides; otherwise all four
    /// sides must be equal, so four identical lengths are uniform while one differing side is not.
    /// </summary>
    public bool IsUniform()
    {
        if (IsInherit() || IsSupported())
        {
            return true;
        }

        return Validation.AllEqual<LengthOrKeyword>(new LengthOrKeyword[] { this._top, this._right, this._bottom, this._left });
    }

    /// <summary>
    /// Uniform values print only the top side; otherwise the four sides appear space-separated in
    /// top, right, bottom, left order.
    /// </summary>
    public string GetCssText()
    {
        if (IsUniform())
        {
            return this._top.ToCss();
        }

        return string.Format("{0} {1} {2} {3}", this._top.ToCss(), this._right.ToCss(), this._bottom.ToCss(), this._left.ToCss());
    }

    /// <summary>
    /// Wraps the CSS text in a markup tag named border-width; the overload below writes the same
    /// output to a TextWriter instead of returning a string.
    /// </summary>
    public string Serialize(LayoutState settings)
    {
        return MarkupWriter.RenderTag("border-width", GetCssText(), settings);
    }

    public void Serialize(LayoutState settings, System.IO.TextWriter writer)
    {
        MarkupWriter.WriteTag("border-width", GetCssText(), settings, writer);
    }

    /// <summary>
    /// Shared by Equals and both operators: identical references, including two nulls, match; a
    /// single null never matches; otherwise the type and every side must be equal.
    /// </summary>
    private static bool Equals(BorderWidth firstValue, BorderWidth secondValue)
    {
        if (ReferenceEquals(firstValue, secondValue))
        {
            return true;
        }

        if (ReferenceEquals(secondValue, null))
        {
            return false;
        }

        if (ReferenceEquals(firstValue, null))
        {
            return false;
        }

        return (firstValue._type == secondValue._type) && (firstValue._top == secondValue._top) && (firstValue._right == secondValue._right) && (firstValue._bottom == secondValue._bottom) && (firstValue._left == secondValue._left);
    }

    public bool Equals(BorderWidth value)
    {
        return Equals(this, value);
    }

    bool System.IEquatable<ITextNode>.Equals(ITextNode value)
    {
        return Equals((object)value);
    }

    /// <summary>
    /// An argument that is not a BorderWidth becomes null through the as cast and so compares
    /// unequal.
    /// </summary>
    public override bool Equals(object value)
    {
        if (Validation.IsNull(value))
        {
            return false;
        }

        BorderWidth borderWidth = value as BorderWidth;

        return Equals(this, borderWidth);
    }

    public static bool operator ==(BorderWidth firstValue, BorderWidth secondValue)
    {
        return Equals(firstValue, secondValue);
    }

    public static bool operator !=(BorderWidth firstValue, BorderWidth secondValue)
    {
        return !Equals(firstValue, secondValue);
    }

    /// <summary>
    /// Throws ArgumentOutOfRangeException when the length reports inherit; otherwise each side gets
    /// its own LengthOrKeyword built from the same length.
    /// </summary>
    public static BorderWidth FromRaw(CssLength2 value)
    {
        if (value.IsInherit())
        {
            throw new ArgumentOutOfRangeException(StringTable.Lookup(678579986));
        }

        return new BorderWidth(LengthOrKeyword.Create(value), LengthOrKeyword.Create(value), LengthOrKeyword.Create(value), LengthOrKeyword.Create(value));
    }

    /// <summary>
    /// Puts the same value on all four sides, with no inherit check, unlike FromRaw.
    /// </summary>
    public static BorderWidth FromUniform(LengthOrKeyword value)
    {
        return new BorderWidth(value, value, value, value);
    }
}
