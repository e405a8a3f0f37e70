/// <summary>
/// A value object holding a mutable int, tagged with EmfRecordType.EmfRestoreDc through its base
/// constructor. Equality needs the ctad check and equal ints; the hash mixes the base hash with
/// that int.
/// </summary>
internal sealed class Counter2 : ValueBase3
{
    private int value;

    internal Counter2()
        : base(EmfRecordType.EmfRestoreDc)
    {
    }

    public int GetValue()
    {
        return value;
    }

    public void SetValue(int newValue)
    {
        value = newValue;
    }

    public override string ToString()
    {
        string format = ResourceStrings2.GetString(-923736883);
        return string.Format(format, base.ToString(), value);
    }

    protected bool IsEqualTo(Counter2 other)
    {
        if (!ctad(other))
        {
            return false;
        }
        return value == other.value;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        if (object.ReferenceEquals(this, obj))
        {
            return true;
        }
        // The runtime types must match exactly, so a ValueBase3 of any other type never equals a
        // Counter2.
        if (obj.GetType() != GetType())
        {
            return false;
        }
        return IsEqualTo((Counter2)obj);
    }

    public override int GetHashCode()
    {
        // For example, base hash 1 and value 5 give 397 ^ 5 = 392. SetValue therefore changes the
        // hash as well.
        int result = base.GetHashCode() * 397;
        result ^= value;
        return result;
    }
}
