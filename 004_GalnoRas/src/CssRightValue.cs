/*
 * Holds the CSS "right" property as an immutable struct. A kind byte selects auto, a length, or
 * the inherit, initial or unset keyword. The length field is used only for the length kind. Text
 * output comes from GetValueText, which both serialization methods pass to the HTML serializer.
 */
using System;
using System.Diagnostics;
using System.IO;
using GalnoRas.Editor.HtmlCss.Css.DataTypes;

internal struct CssRightValue : ICssLengthValue, IValueItem, ICssValue, IEquatable<IValueItem>, IEquatable<CssRightValue>
{
    public const string Name = "right";

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly byte kind;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Length length;

    private CssRightValue(byte kind)
    {
        this.kind = kind;
        this.length = Length.UnitlessZero;
    }

    /// <summary>
    /// Always sets kind 1, so this constructor is the only path, through FromLength, to a length
    /// value.
    /// </summary>
    private CssRightValue(Length length)
    {
        this.kind = 1;
        this.length = length;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly CssRightValue AutoValue = new CssRightValue((byte)0);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly CssRightValue InheritValue = new CssRightValue((byte)2);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly CssRightValue InitialValue = new CssRightValue((byte)3);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly CssRightValue UnsetValue = new CssRightValue((byte)4);

    public string PropertyName()
    {
        return Name;
    }

    public bool IsValid()
    {
        return false;
    }

    public CssValueKind GetValueKind()
    {
        return CssValueKind.Right;
    }

    public bool IsAuto()
    {
        return this.kind == 0;
    }

    /// <summary>
    /// True only for kinds 2 to 4, the three keyword instances below.
    /// </summary>
    public bool IsGlobalKeyword()
    {
        return this.kind >= 2 && this.kind <= 4;
    }

    public bool IsZero()
    {
        return this.kind == 1;
    }

    /// <summary>
    /// Throws unless kind is 1, so callers must check IsZero first. Auto and keyword values keep
    /// UnitlessZero here but never return it.
    /// </summary>
    public Length GetLength()
    {
        if (!this.IsZero())
        {
            throw new InvalidOperationException("Current value is not a length-defined");
        }
        return this.length;
    }

    public string GetValueText()
    {
        switch (this.kind)
        {
            case 0:
                return "auto";
            case 1:
                return this.length.SerializeDefault();
            case 2:
                return "inherit";
            case 3:
                return "initial";
            case 4:
                return "unset";
        }
        throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", this.kind));
    }

    public string ToCssString(IStringAttributes options)
    {
        return HtmlSerializer.FormatCssDeclaration(Name, this.GetValueText(), options);
    }

    public void WriteCss(IStringAttributes options, TextWriter writer)
    {
        HtmlSerializer.WriteCssDeclaration(Name, this.GetValueText(), options, writer);
    }

    public bool Equals(CssRightValue other)
    {
        // Both fields are compared, so two values of the same kind with different lengths are not
        // equal.
        return this.kind == other.kind && this.length == other.length;
    }

    bool IEquatable<IValueItem>.Equals(IValueItem other)
    {
        // Routes through Equals(object), so only a boxed CssRightValue can ever compare equal.
        return this.Equals((object)other);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        if (obj is CssRightValue)
        {
            return this.Equals((CssRightValue)obj);
        }
        return false;
    }

    public override int GetHashCode()
    {
        // Multiplies the kind hash by 397 before the XOR, so kind and length hashes mix and are
        // not simply combined.
        return (this.kind.GetHashCode() * 397) ^ this.length.GetHashCode();
    }

    public static bool operator ==(CssRightValue left, CssRightValue right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(CssRightValue left, CssRightValue right)
    {
        return !left.Equals(right);
    }

    public static CssRightValue FromLength(Length length)
    {
        // A length whose UnitType is the default value is rejected with
        // ArgumentOutOfRangeException.
        if (length.UnitType == default)
        {
            throw new ArgumentOutOfRangeException("length");
        }
        return new CssRightValue(length);
    }
}
