using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal sealed partial class BorderBottomLeftRadius2 : CssValue3, IEquatable<BorderBottomLeftRadius2>
{
    /// <summary>
    /// Determines the name of the CSS property when represented as a string.
    /// </summary>
    public const string Name = "border-bottom-left-radius";

    /// <summary>
    /// These three shared instances use LengthPair.Default and differ only in the first constructor
    /// argument. Create always passes 0 for it.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BorderBottomLeftRadius2 ValueOne = new BorderBottomLeftRadius2(1, LengthPair.Default);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BorderBottomLeftRadius2 ValueTwo = new BorderBottomLeftRadius2(2, LengthPair.Default);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BorderBottomLeftRadius2 ValueThree = new BorderBottomLeftRadius2(3, LengthPair.Default);

    [SpecialName]
    public override string GetName()
    {
        return Name;
    }

    /// <summary>
    /// Compares the <see cref="BorderBottomLeftRadius2"/> instance with another <see cref="BorderBottomLeftRadius2"/> instance.
    /// </summary>
    /// <param name="other">The other instance to compare to this instance.</param>
    /// <returns>True, if both instances are considered to be equivalent.</returns>
    public bool Equals(BorderBottomLeftRadius2 other)
    {
        // Every equality path goes through CssValue3.ValuesEqual, so the overloads and the
        // operators agree.
        return CssValue3.ValuesEqual(this, other);
    }

    /// <summary>
    /// Determines whether the specified object is equal to the current object.
    /// </summary>
    /// <param name="obj">The object to compare with the current object.</param>
    /// <returns>True, if the objects are considered to be equal. Otherwise False.</returns>
    public override bool Equals(object obj)
    {
        return CssValue3.ValuesEqual(this, obj);
    }

    /// <summary>
    /// Compares the instance with another <see cref="CssValue3"/> instance.
    /// </summary>
    /// <param name="other">The other instance to compare to this instance.</param>
    /// <returns>True, if both instances are considered to be equivalent.</returns>
    protected override bool AreEqual(CssValue3 other)
    {
        return CssValue3.ValuesEqual(this, other);
    }

    /// <summary>
    /// Compares the instance with a <see cref="IValueItem"/> instance.
    /// </summary>
    /// <param name="other">The value to compare to this value.</param>
    /// <returns>True, if both instances are considered to be equivalent.</returns>
    public override bool Equals(IValueItem other)
    {
        // The cast to object selects the untyped ValuesEqual overload.
        return CssValue3.ValuesEqual(this, (object)other);
    }

    /// <summary>
    /// Serves as a hash function for a <see cref="BorderBottomLeftRadius2"/> object. 
    /// </summary>
    /// <returns>
    /// A hash code for the current <see cref="BorderBottomLeftRadius2"/>. 
    /// </returns>
    public override int GetHashCode()
    {
        const int factor = 551;
        // The hash is a fixed multiple of the base hash. Values that ValuesEqual treats as equal
        // must therefore already share a base hash.
        return factor * base.GetHashCode();
    }

    /// <summary>
    /// Compares both instances for equality.
    /// </summary>
    /// <param name="left">Property value left.</param>
    /// <param name="right">Property value right.</param>
    /// <returns>True, if instances are considered to be equivalent.</returns>
    public static bool operator ==(BorderBottomLeftRadius2 left, BorderBottomLeftRadius2 right)
    {
        // This is not reference equality; null operands are handled by ValuesEqual.
        return CssValue3.ValuesEqual(left, right);
    }

    /// <summary>
    /// Compares both instances for inequality.
    /// </summary>
    /// <param name="left">Property value left.</param>
    /// <param name="right">Property value right.</param>
    /// <returns>True, if instances are considered to be unequivalent.</returns>
    public static bool operator !=(BorderBottomLeftRadius2 left, BorderBottomLeftRadius2 right)
    {
        return !CssValue3.ValuesEqual(left, right);
    }

    /// <summary>
    /// Wraps an arbitrary radius pair, always with 0 as the first constructor argument.
    /// </summary>
    public static BorderBottomLeftRadius2 Create(LengthPair value)
    {
        return new BorderBottomLeftRadius2((byte)0, value);
    }
}
