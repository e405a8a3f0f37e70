/*
 * Mutable box for a uint with value equality: Equals, ==, != and GetHashCode all compare the
 * stored number, and GetKey returns the instance itself.
 */
using System;

internal sealed class UIntValue : ValueObjectBase
{
    /// <summary>
    /// One instance is shared by every GetZero caller, so SetValue on it changes the value they all
    /// see.
    /// </summary>
    private static readonly UIntValue zero;

    private uint value;

    public UIntValue(uint value)
    {
        this.value = value;
    }

    static UIntValue()
    {
        zero = new UIntValue(0u);
    }

    public static UIntValue GetZero()
    {
        return zero;
    }

    public uint GetValue()
    {
        return value;
    }

    public void SetValue(uint newValue)
    {
        value = newValue;
    }

    public override string ToString()
    {
        return value.ToString();
    }

    public override bool Equals(object obj)
    {
        UIntValue other = obj as UIntValue;
        // Only another UIntValue can be equal; a boxed uint with the same number compares false.
        return (object)other != null && value == other.value;
    }

    public static bool operator ==(UIntValue left, object right)
    {
        if ((object)left != null)
        {
            return left.Equals(right);
        }
        // Two nulls compare equal; a null left with a non-null right does not.
        if (right == null)
        {
            return true;
        }
        return false;
    }

    public static bool operator !=(UIntValue left, object right)
    {
        if ((object)left != null)
        {
            return !left.Equals(right);
        }
        if (right == null)
        {
            return false;
        }
        return true;
    }

    public override int GetHashCode()
    {
        return value.GetHashCode();
    }

    public override UIntValue GetKey()
    {
        return this;
    }
}
