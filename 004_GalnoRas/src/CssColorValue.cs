/*
 * Represents a CSS color that either holds an ArgbColor or is in the 'currentColor' state, told
 * apart by a flag rather than by the color value. Default construction and Empty give the
 * currentColor state, while DefaultColor, FromColor and the implicit conversion give a held color.
 * Equality and hashing cover both the flag and the color.
 */
using System;
using System.Diagnostics;
using GalnoRas.Editor.HtmlCss.Css.DataTypes;

internal struct CssColorValue : IEquatable<CssColorValue>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    readonly bool hasColor;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    readonly ArgbColor argbColor;

    CssColorValue(bool flag, ArgbColor color)
    {
        hasColor = flag;
        argbColor = color;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly CssColorValue Empty;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly CssColorValue DefaultColor = new CssColorValue(flag: true, default(ArgbColor));

    /// <summary>
    /// Returns true in the currentColor state, when no color is held.
    /// </summary>
    public bool IsArgbColor() => !hasColor;

    public bool HasTransparentColor()
    {
        if (hasColor)
        {
            return argbColor.IsFullyTransparent;
        }
        return false;
    }

    /// <summary>
    /// Callers should check IsArgbColor first, since asking for the color in the currentColor state
    /// throws.
    /// </summary>
    public ArgbColor GetColor()
    {
        if (!hasColor)
        {
            throw new InvalidOperationException("Cannot return an actual color value, because this instance is in a 'currentColor' state");
        }

        return argbColor;
    }

    public string Serialize() => IsArgbColor() ? "currentColor" : argbColor.SerializeDefault();

    public override string ToString() => Serialize();

    /// <summary>
    /// DefaultColor and Empty both carry the default ArgbColor but are unequal, because their flags
    /// differ.
    /// </summary>
    public bool Equals(CssColorValue other) => hasColor == other.hasColor && argbColor == other.argbColor;

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        return obj is CssColorValue && Equals((CssColorValue)obj);
    }

    public override int GetHashCode() => (hasColor.GetHashCode() * 397) ^ argbColor.GetHashCode();

    public static bool operator ==(CssColorValue a, CssColorValue b) => a.Equals(b);

    public static bool operator !=(CssColorValue a, CssColorValue b) => !a.Equals(b);

    public static CssColorValue FromColor(ArgbColor value) => new CssColorValue(flag: true, value);

    public static implicit operator CssColorValue(ArgbColor value) => new CssColorValue(flag: true, value);
}
