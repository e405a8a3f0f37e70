/*
 * Wraps an XMP string together with a value type; it converts implicitly to and from string, and
 * equality and hashing compare only the string.
 */
using System;

namespace SelneNo.Xmp.Types;

public struct XmpValue : IEquatable<XmpValue>
{
    private readonly string value;
    private readonly XmpValueType valueType;

    /// <summary>
    /// XMP value is string.
    /// </summary>
    public readonly string Value => value;

    /// <summary>
    /// The value's type.
    /// </summary>
    public readonly XmpValueType Type => valueType;

    public static implicit operator string(XmpValue value) => value.Value;

    /// <summary>
    /// Strings converted implicitly are always tagged as Text.
    /// </summary>
    public static implicit operator XmpValue(string value) => new XmpValue(value, XmpValueType.Text);

    internal XmpValue(string value, XmpValueType valueType = XmpValueType.Text)
    {
        this.value = value;
        this.valueType = valueType;
    }

    internal static readonly XmpValue EmptyValue = new(null, XmpValueType.Text);

    /// <summary>
    /// Type is ignored: equal text with different types compares equal, using ordinal string
    /// equality; two nulls are equal.
    /// </summary>
    public bool Equals(XmpValue other) => Value == other.Value;

    public override bool Equals(object other)
    {
        if (other is XmpValue val)
        {
            return Equals(val);
        }

        if (other is string otherStr)
        {
            return Equals(new XmpValue(otherStr));
        }

        return false;
    }

    /// <summary>
    /// A null Value hashes to 0, consistent with two nulls being equal.
    /// </summary>
    public override int GetHashCode() => Value?.GetHashCode() ?? 0;

    public override string ToString() => Value;
}
