/*
 * Wraps a CSS margin-top length and offers shared preset instances, value-based equality delegated
 * to base helpers, and two factories. One factory takes a CssLength as is; the other first turns a
 * raw CssLength2 into a margin length.
 */
using System;

/// <summary>
/// Represents CSS MarginTop property name with additional methods to simply its usage in this assembly when an instance is needed.
/// </summary>
internal sealed partial class MarginTopValue : CssValue6, IEquatable<MarginTopValue>
{
    /// <summary>Name of this property</summary>
    public new const string Name = "margin-top";

    public static readonly MarginTopValue ByteValue0 = new MarginTopValue(0);

    public static readonly MarginTopValue Inherit = new MarginTopValue(CssLength.Full);

    public static readonly MarginTopValue ByteValue1 = new MarginTopValue(1);

    public static readonly MarginTopValue ByteValue2 = new MarginTopValue(2);

    public static readonly MarginTopValue ByteValue3 = new MarginTopValue(3);

    [global::System.Runtime.CompilerServices.SpecialName]
    public override string Version()
    {
        return Name;
    }

    /// <summary>
    /// Both Equals overloads and both operators go through the base AreEqual helpers, so == and
    /// Equals agree.
    /// </summary>
    public bool Equals(MarginTopValue other)
    {
        return AreEqual(this, other);
    }

    public override bool Equals(object obj)
    {
        return AreEqualObjects(this, obj);
    }

    public override int GetHashCode()
    {
        // Scaling the base hash by 555 keeps equal instances hashing equal as long as the base
        // hash does. Overflow wraps in the default unchecked context.
        return 555 * base.GetHashCode();
    }

    public static bool operator ==(MarginTopValue left, MarginTopValue right)
    {
        return AreEqual(left, right);
    }

    public static bool operator !=(MarginTopValue left, MarginTopValue right)
    {
        return !AreEqual(left, right);
    }

    public static MarginTopValue FromRawValue(CssLength2 value)
    {
        return new MarginTopValue(CssLength.CreateMargin(value));
    }

    public static MarginTopValue FromValue(CssLength value)
    {
        return new MarginTopValue(value);
    }
}
