/*
 * Extends ValueBase3 with one PackedColor5 value, which is folded into ToString, equality and
 * hashing on top of the base's own.
 */
using System;
using System.Text;

internal sealed class WrappedValue3 : ValueBase3
{
    private PackedColor5 wrappedValue;

    internal PackedColor5 GetWrappedValue()
    {
        return wrappedValue;
    }

    internal void SetWrappedValue(PackedColor5 value)
    {
        wrappedValue = value;
    }

    public override string ToString()
    {
        var text = ResourceStrings2.GetString(-923737004);
        return string.Format(text, base.ToString(), GetWrappedValue());
    }

    protected bool EqualsCore(WrappedValue3 other)
    {
        if (BaseEquals(other))
        {
            // Static object.Equals treats two nulls as equal and one null as unequal before
            // calling the instance Equals.
            return object.Equals(wrappedValue, other.wrappedValue);
        }

        return false;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if ((object)this == obj)
        {
            return true;
        }

        if (obj.GetType() != GetType())
        {
            return false;
        }

        return EqualsCore((WrappedValue3)obj);
    }

    public override int GetHashCode()
    {
        var obj2 = base.GetHashCode() * 397;
        int num;
        // A null wrapped value contributes 0, so the hash is then just the base hash times 397.
        if (wrappedValue == null)
        {
            num = 0;
        }
        else
        {
            num = wrappedValue.GetHashCode();
        }

        return obj2 ^ num;
    }
}
