/*
 * Holds a whole-number amount together with a unit byte. Equality, hashing and text output all use
 * only the amount, so two values with the same amount and different units compare equal and print
 * the same.
 */
using System.Diagnostics;

internal struct LengthValue2
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int amount;

    /// <summary>
    /// The unit is readonly and is fixed by the constructor. The amount can still be changed later
    /// through SetAmount.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly byte unit;

    /// <summary>
    /// Chaining to this() clears every field before SetAmount runs. A struct constructor has to do
    /// this before it can call an instance method.
    /// </summary>
    public LengthValue2(int amount, byte unit) : this()
    {
        SetAmount(amount);
        this.unit = unit;
    }

    [Getter]
    public int GetAmount()
    {
        return amount;
    }

    public void SetAmount(int value)
    {
        amount = value;
    }

    [Getter]
    public byte GetUnit()
    {
        return unit;
    }

    public override bool Equals(object obj)
    {
        if (obj is LengthValue2)
        {
            return IsEqualTo((LengthValue2) obj);
        }

        return false;
    }

    public bool IsEqualTo(LengthValue2 other)
    {
        return other.GetAmount() == GetAmount();
    }

    public static bool operator ==(LengthValue2 left, LengthValue2 right)
    {
        return left.IsEqualTo(right);
    }

    public static bool operator !=(LengthValue2 left, LengthValue2 right)
    {
        return !(left == right);
    }

    /// <summary>
    /// Hashes the same amount that IsEqualTo compares, so equal values always produce equal hashes.
    /// </summary>
    public override int GetHashCode()
    {
        return GetAmount().GetHashCode();
    }

    public override string ToString()
    {
        return GetAmount().ToString();
    }
}
