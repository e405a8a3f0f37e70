/*
 * Value object for the CSS border-bottom-color property, built on a shared side-color base. Fixed
 * presets cover an empty value, currentColor and three byte-coded values, and the factories wrap a
 * keyword or an ARGB color. Equality, the == and != operators and hashing all defer to helpers and
 * state on the base class.
 */
using System;
using System.Diagnostics;
using GalnoRas.Editor.HtmlCss.Css.DataTypes;

internal sealed partial class BorderBottomColor : BorderSideColorBase, IEquatable<BorderBottomColor>
{
    public const string Name = "border-bottom-color";

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BorderBottomColor Preset1 = new BorderBottomColor(CssColorValue.Empty);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BorderBottomColor Preset2 = new BorderBottomColor(CssColorValue.CurrentColor);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BorderBottomColor Preset3 = new BorderBottomColor((byte)1);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BorderBottomColor Preset4 = new BorderBottomColor((byte)2);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BorderBottomColor Preset5 = new BorderBottomColor((byte)3);

    public override string PropertyName()
    {
        return Name;
    }

    public bool Equals(BorderBottomColor other)
    {
        return AreEqual(this, other);
    }

    public override bool Equals(object obj)
    {
        return IsEqualTo(this, obj);
    }

    public override int GetHashCode()
    {
        // Scales the base hash by 222, so a base hash of 3 gives 666. Large values wrap around
        // silently in the default unchecked context.
        return 222 * base.GetHashCode();
    }

    public static bool operator ==(BorderBottomColor left, BorderBottomColor right)
    {
        return AreEqual(left, right);
    }

    public static bool operator !=(BorderBottomColor left, BorderBottomColor right)
    {
        return !AreEqual(left, right);
    }

    public static BorderBottomColor FromKeyword(CssColorValue value)
    {
        return new BorderBottomColor(value);
    }

    public static BorderBottomColor FromArgb(ArgbColor color)
    {
        // ARGB input is converted through CssColorValue.FromColor, whereas FromKeyword stores the
        // value it is given directly.
        return new BorderBottomColor(CssColorValue.FromColor(color));
    }
}
