/*
 * Wraps a long together with a flag that records whether a value was supplied, so a
 * default-constructed instance is empty and holds 0.
 */
using System;

internal struct OptionalLong
{
    private bool hasValue;
    internal long value;

    public OptionalLong(long value)
    {
        this.value = value;
        this.hasValue = true;
    }

    public bool HasValue()
    {
        return this.hasValue;
    }

    /// <summary>
    /// Throws InvalidOperationException for an empty instance instead of returning 0.
    /// </summary>
    public long GetValue()
    {
        if (!HasValue())
        {
            throw new InvalidOperationException(StringDecoder.DecodeString(313138401));
        }
        return this.value;
    }

    /// <summary>
    /// Returns the stored value without checking the flag, which gives 0 for a default instance.
    /// </summary>
    public long GetValueOrDefault()
    {
        return this.value;
    }

    public long GetValueOrDefault(long defaultValue)
    {
        if (!HasValue())
        {
            return defaultValue;
        }
        return this.value;
    }

    /// <summary>
    /// An empty instance equals null or another empty instance. Otherwise only a boxed long or
    /// OptionalLong of the same value matches, so an int 5 does not.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj is OptionalLong)
        {
            OptionalLong other = (OptionalLong)obj;
            return this.hasValue == other.hasValue && (!this.hasValue || this.value == other.value);
        }
        if (!HasValue())
        {
            return obj == null;
        }
        if (obj == null)
        {
            return false;
        }
        return this.value.Equals(obj);
    }

    /// <summary>
    /// An empty instance hashes to 0, which is also the hash of a stored 0, so the two collide
    /// while staying unequal.
    /// </summary>
    public override int GetHashCode()
    {
        if (!HasValue())
        {
            return 0;
        }
        return this.value.GetHashCode();
    }

    /// <summary>
    /// Empty instances print as the empty string.
    /// </summary>
    public override string ToString()
    {
        if (!HasValue())
        {
            return string.Empty;
        }
        return this.value.ToString();
    }
}
