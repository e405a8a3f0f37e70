/*
 * A value pair of two non-negative ints with value equality. The constructor and both setters
 * reject negatives, and default(IndexPair) is (0,0), so every instance holds non-negative parts.
 * Equality, the operators and the hash all compare first and second component by component.
 */
using System;
using System.Diagnostics;

[Serializable]
internal struct IndexPair : IEquatable<IndexPair>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int first;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int second;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly IndexPair Zero;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly IndexPair Unit;


    public IndexPair(int first, int second)
    {
        // A struct constructor must fully assign this before calling instance methods, so the
        // fields are zeroed before SetFirst and SetSecond validate.
        this = default(IndexPair);
        SetFirst(first);
        SetSecond(second);
    }

    public int GetFirst()
    {
        return first;
    }

    /// <summary>
    /// The setters check the incoming value, so a negative argument is rejected.
    /// </summary>
    public void SetFirst(int value)
    {
        if (value < 0)
        {
            // Thrown with no parameter name; the field keeps its previous value.
            throw new ArgumentOutOfRangeException();
        }

        first = value;
    }

    public int GetSecond()
    {
        return second;
    }

    public void SetSecond(int value)
    {
        if (value < 0)
        {
            throw new ArgumentOutOfRangeException();
        }

        second = value;
    }

    /// <summary>
    /// True only for (0,0); a pair such as (0,5) is not empty.
    /// </summary>
    public bool IsEmpty()
    {
        if (GetFirst() == 0)
        {
            return GetSecond() == 0;
        }

        return false;
    }

    public static bool operator ==(IndexPair left, IndexPair right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(IndexPair left, IndexPair right)
    {
        return !left.Equals(right);
    }

    public override bool Equals(object obj)
    {
        if (obj is IndexPair other)
        {
            return Equals(other);
        }

        return false;
    }

    public override int GetHashCode()
    {
        // This is the XOR of the two values: (1,2) and (2,1) both hash to 3, and any (n,n) hashes
        // to 0.
        return GetFirst().GetHashCode() ^ GetSecond().GetHashCode();
    }

    public override string ToString()
    {
        return string.Format(StringTable2.Lookup(-2077901650), GetFirst(), GetSecond());
    }

    public bool Equals(IndexPair other)
    {
        if (GetFirst() == other.GetFirst())
        {
            return GetSecond() == other.GetSecond();
        }

        return false;
    }
}
