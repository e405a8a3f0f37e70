/*
 * Wraps an AngleConverter as an identifier value. Emptiness, equality and the hash all come from
 * the wrapped value, and ToString places that value between two looked-up strings.
 */
using System;

internal struct WrappedValue : IValueNode, IIdentifier, IEquatable<IIdentifier>
{
    private readonly AngleConverter value;
    public WrappedValue(AngleConverter value)
    {
        this.value = value;
    }

    /// <summary>
    /// Gets the value of this instance.
    /// </summary>
    public AngleConverter GetValue() => this.value;

    public bool IsEmpty() =>
        this.value.IsEmpty();

    /// <summary>
    /// Returns the string representation of this instance.
    /// </summary>
    /// <returns>A string representing this instance.</returns>
    public override string ToString() =>
        StringTable.Lookup(678492521) + this.value.ToString() + StringTable.Lookup(678439669);

    public bool ValueEquals(WrappedValue rhs)
        => this.value.Equals(rhs.value);

    public bool Equals(IIdentifier other)
    {
        if (other == null)
        {
            return false;
        }

        // Only another WrappedValue can be equal; a boxed one is unboxed and compared by its inner
        // value.
        return other is WrappedValue && this.ValueEquals((WrappedValue)other);
    }

    public override bool Equals(object other)
    {
        if (other == null)
        {
            return false;
        }

        return other is WrappedValue && this.ValueEquals((WrappedValue)other);
    }

    /// <summary>
    /// The hash comes from the inner value alone, which keeps it consistent with the equality
    /// checks above.
    /// </summary>
    public override int GetHashCode() =>
        this.value.GetHashCode();
}
