/*
 * Represents the top-side border colour property as a BorderSideColor subclass, with cached
 * instances for the initial and inherit keywords and for three byte-coded values. Equals and the
 * == and != operators all delegate to shared BorderSideColor helpers. FromKeyword wraps a
 * BorderColor in a new instance rather than returning a cached one.
 */
using System;
using System.Diagnostics;

internal sealed partial class BorderTopColor : BorderSideColor, IEquatable<BorderTopColor>
{
    /// <summary>
    /// Hides the base Name with this property's name, which Version returns.
    /// </summary>
    public new const string Name = "border-top-color";

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BorderTopColor InitialValue = new BorderTopColor(BorderColor.Initial);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BorderTopColor InheritValue = new BorderTopColor(BorderColor.Inherit);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BorderTopColor ValueOne = new BorderTopColor((byte)1);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BorderTopColor ValueTwo = new BorderTopColor((byte)2);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BorderTopColor ValueThree = new BorderTopColor((byte)3);

    public override string Version()
    {
        return Name;
    }

    public bool Equals(BorderTopColor other)
    {
        return BorderSideColor.ValueEquals(this, other);
    }

    public override bool Equals(object obj)
    {
        return BorderSideColor.ObjectEquals(this, obj);
    }

    public override int GetHashCode()
    {
        // Scales the base hash by 111; overflow wraps in the default unchecked context.
        return 111 * base.GetHashCode();
    }

    public static bool operator ==(BorderTopColor left, BorderTopColor other)
    {
        return BorderSideColor.ValueEquals(left, other);
    }

    public static bool operator !=(BorderTopColor left, BorderTopColor other)
    {
        return !BorderSideColor.ValueEquals(left, other);
    }

    public static BorderTopColor FromKeyword(BorderColor colorUnionUnderlyingType)
    {
        // This always allocates, so compare the result with Equals or == rather than by reference
        // against the cached fields.
        return new BorderTopColor(colorUnionUnderlyingType);
    }
}
