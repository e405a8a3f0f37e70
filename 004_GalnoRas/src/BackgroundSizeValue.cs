/*
 * An immutable background-size value made of a byte code for its form plus a width and a height
 * length. Only private constructors set these, so callers get values through the public static
 * keyword fields. Equality and hashing both use all three fields.
 */
using System;
using System.Diagnostics;
using GalnoRas.Editor.HtmlCss.Css.DataTypes;

/// <summary>
/// https://developer.mozilla.org/en-US/docs/Web/CSS/background-size
/// </summary>
internal partial struct BackgroundSizeValue : IValueItem, ICssValue, IEquatable<IValueItem>, IEquatable<BackgroundSizeValue>
{
    public const string Name = "background-size";

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly byte kind;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Length width;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Length height;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BackgroundSizeValue Auto = new BackgroundSizeValue(0);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BackgroundSizeValue Contain = new BackgroundSizeValue(32);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BackgroundSizeValue Cover = new BackgroundSizeValue(64);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BackgroundSizeValue Stretch = new BackgroundSizeValue(96);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BackgroundSizeValue Initial = new BackgroundSizeValue(128);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BackgroundSizeValue Fill = new BackgroundSizeValue(160);

    private BackgroundSizeValue(byte kind)
    {
        this.kind = kind;
        // Keyword forms set both lengths to zero, so two keyword values are equal exactly when
        // their codes match.
        width = Length.UnitlessZero;
        height = Length.UnitlessZero;
    }

    private BackgroundSizeValue(Length width, Length height)
    {
        this.width = width;
        this.height = height;
        kind = 24;
    }

    private BackgroundSizeValue(Length length, bool isWidth)
    {
        if (isWidth)
        {
            width = length;
            height = Length.UnitlessZero;
            kind = 16;
        }
        else
        {
            width = Length.UnitlessZero;
            height = length;
            kind = 8;
        }
    }

    public bool Equals(BackgroundSizeValue other)
    {
        // The code must match as well as the lengths. A width-only value holding
        // Length.UnitlessZero has the same lengths as Auto, but its code is 16 against 0, so the
        // two are unequal.
        if (kind == other.kind && width == other.width)
        {
            return height == other.height;
        }
        return false;
    }

    public override bool Equals(object obj)
    {
        // Null and boxed values of any other type are unequal. A boxed BackgroundSizeValue is
        // unboxed and compared field by field.
        if (Validator.IsNull(obj))
        {
            return false;
        }
        if (obj is BackgroundSizeValue)
        {
            return Equals((BackgroundSizeValue)obj);
        }
        return false;
    }

    public override int GetHashCode()
    {
        Length copy = default;
        // The hash is built from the same three fields that Equals compares, each step multiplied
        // by 397 before the next field is mixed in.
        return (((kind.GetHashCode() * 397) ^ (copy = width).GetHashCode()) * 397) ^ (copy = height).GetHashCode();
    }

    public static bool operator ==(BackgroundSizeValue left, BackgroundSizeValue right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(BackgroundSizeValue left, BackgroundSizeValue right)
    {
        return !left.Equals(right);
    }
}
