/*
 * Keeps a flag in a nullable int field, converting through the Tr.d overloads on every read and
 * write. The hashing, equality, comparison and formatting members all act on the value Tr.d
 * returns for the stored state. GetFlag and SetFlag go through the barrier-guarded read and write.
 * Being a struct, each copy holds its own state, so setting a copy leaves the original unchanged.
 */
using System;
using System.Threading;

struct NullableFlag
{
    private Nullable<Int32> state;

    public NullableFlag(String text)
    {
        state = new Nullable<Int32>(Tr.d(text));
    }

    public bool GetValue()
    {
        return Tr.d(state);
    }

    public void SetValue(bool value)
    {
        state = new Nullable<Int32>(Tr.d(value));
    }

    public bool ReadVolatile()
    {
        bool result = Tr.d(state);
        // The barrier follows the read here and precedes the store in WriteVolatile, so
        // surrounding memory accesses cannot move across them.
        Thread.MemoryBarrier();
        return result;
    }

    public void WriteVolatile(bool value)
    {
        Thread.MemoryBarrier();
        state = new Nullable<Int32>(Tr.d(value));
    }

    public void Reset()
    {
        state = new Nullable<Int32>(Tr.d(false));
    }

    public int ComputeHash()
    {
        return Tr.d(state).GetHashCode();
    }

    public bool EqualsValue(bool value)
    {
        return Tr.d(state).Equals(value);
    }

    public bool EqualsBoxed(object value)
    {
        return Tr.d(state).Equals(value);
    }

    public int CompareValue(bool value)
    {
        return Tr.d(state).CompareTo(value);
    }

    public int CompareBoxed(object value)
    {
        return Tr.d(state).CompareTo(value);
    }

    public TypeCode GetTypeCodeValue()
    {
        return TypeCode.Boolean;
    }

    public String ToPlainText()
    {
        return Tr.d(state).ToString();
    }

    public String ToFormattedText(IFormatProvider provider)
    {
        return Tr.d(state).ToString(provider);
    }

    public bool GetFlag()
    {
        return this.ReadVolatile();
    }

    public void SetFlag(bool value)
    {
        this.WriteVolatile(value);
    }
}
