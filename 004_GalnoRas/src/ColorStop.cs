/*
 * Holds one gradient color stop as an immutable value: either a color alone or a color with a CSS
 * length position, told apart by a private kind byte. Instances come only from FromColor, which
 * fills the position with CssLength2.aasc, and FromColorAndPosition, which rejects positions where
 * aasu() is true. Equality compares kind, color and position. Hashing mixes in the position only
 * for positioned stops, which stays consistent because every color-only stop holds the same
 * position value.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

using GalnoRas.Viewer.Drawing;

internal struct ColorStop : IEquatableText, IEquatable<IEquatableText>, IEquatable<ColorStop>
{
    private const byte ColorOnly = 0;
    private const byte ColorWithPosition = 1;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly byte stopKind;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Argb32Color stopColor;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly CssLength2 stopPosition;

    private ColorStop(byte type, Argb32Color color, CssLength2 position)
    {
        stopKind = type;
        stopColor = color;
        stopPosition = position;
    }

    /// <summary>
    /// True only for a color-only stop whose color reports an empty state; ToString then prints
    /// "transparent" instead of the color.
    /// </summary>
    public bool HashKey()
    {
        if (stopKind == ColorOnly)
            return stopColor.GetEmptyState();
        return false;
    }

    public Argb32Color GetColor() => stopColor;

    internal bool HasPosition() => stopKind == ColorWithPosition;

    /// <summary>
    /// Callers should check HasPosition first, because a color-only stop throws here rather than
    /// return its placeholder position.
    /// </summary>
    internal CssLength2 GetPosition()
    {
        if (!HasPosition())
            throw new InvalidOperationException("Stop position is not defined in this color stop");
        return stopPosition;
    }

    #region ToString()

    public override string ToString()
    {
        if (HashKey())
            return "transparent";
        string strColor = stopColor.ToString();
        if (HasPosition())
            strColor += " " + stopPosition.ToString();
        return strColor;
    }

    #endregion

    private static bool AreEqual(ColorStop _item, ColorStop _other)
    {
        return _item.stopKind == _other.stopKind && _item.stopColor == _other.stopColor && _item.stopPosition == _other.stopPosition;
    }

    private static bool AreEqual(ColorStop _item, object _obj)
    {
        if (!(_obj is ColorStop))
            return false;

        return AreEqual(_item, (ColorStop)_obj);
    }

    public static bool operator ==(ColorStop _left, ColorStop _right)
    {
        return AreEqual(_left, _right);
    }

    public static bool operator !=(ColorStop _left, ColorStop _right)
    {
        return !AreEqual(_left, _right);
    }

    public bool Equals(ColorStop _other)
    {
        return AreEqual(this, _other);
    }

    /// <summary>
    /// Boxes the argument so the object overload decides: null, or any implementation that is not a
    /// ColorStop, compares unequal.
    /// </summary>
    bool IEquatable<IEquatableText>.Equals(IEquatableText _other)
    {
        return AreEqual(this, (object)_other);
    }

    [SuppressMessage("Potential Code Quality Issues", "RECS0017:Possible compare of value type with 'null'")]
    public override bool Equals(object _obj)
    {
        return AreEqual(this, _obj);
    }

    public override int GetHashCode()
    {
        // byte.GetHashCode returns the byte itself, so a color-only stop hashes to 0 * 397 ^
        // colorHash, which is just colorHash. A positioned stop starts from 397 ^ colorHash and
        // then folds in the position's hash.
        int hashCode = stopKind.GetHashCode();
        hashCode = (hashCode * 397) ^ stopColor.GetHashCode();
        return HasPosition() ? ((hashCode * 397) ^ stopPosition.GetHashCode()) : hashCode;
    }

    public static ColorStop FromColor(Argb32Color _color)
    {
        return new ColorStop(ColorOnly, _color, CssLength2.aasc);
    }

    public static ColorStop FromColorAndPosition(Argb32Color _color, CssLength2 _position)
    {
        if (_position.aasu())
            throw new ArgumentOutOfRangeException("position", _position.aasm(),
                "Unitless non-zero values are prohibited in color stops");
        return new ColorStop(ColorWithPosition, _color, _position);
    }
}
