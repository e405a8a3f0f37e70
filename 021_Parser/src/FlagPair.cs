using System;

/// <summary>
/// A pair of boolean flags.
/// </summary>
internal sealed class FlagPair : IEquatable<FlagPair>
{
    private readonly bool first;
    private readonly bool second;

    public FlagPair(bool first, bool second)
    {
        this.first = first;
        this.second = second;
    }

    /// <summary>
    /// Neither flag set.
    /// </summary>
    public static readonly FlagPair None = new FlagPair(false, false);

    /// <summary>
    /// Only the first flag set.
    /// </summary>
    public static readonly FlagPair FirstOnly = new FlagPair(true, false);

    /// <summary>
    /// Only the second flag set.
    /// </summary>
    public static readonly FlagPair SecondOnly = new FlagPair(false, true);

    /// <summary>
    /// Both flags set.
    /// </summary>
    public static readonly FlagPair Both = new FlagPair(true, true);
    /// <summary>
    /// Gets the first flag.
    /// </summary>
    public bool GetFirst()
    {
        return this.first;
    }

    /// <summary>
    /// Gets the second flag.
    /// </summary>
    public bool GetSecond()
    {
        return this.second;
    }

    /// <summary>
    /// Two null references compare equal; a null left side with a non-null right side compares
    /// unequal.
    /// </summary>
    public static bool operator ==(FlagPair left, FlagPair right)
    {
        if (object.ReferenceEquals(left, right)) return true;

        if ((object) left == null)
        {
            return false;
        }

        return left.Equals(right);
    }

    public static bool operator !=(FlagPair left, FlagPair right)
    {
        return !(left == right);
    }

    /// <summary>
    /// Comparison is by the two flag values, so separately created instances with the same flags
    /// are equal.
    /// </summary>
    public bool Equals(FlagPair other)
    {
        if (other == null)
        {
            return false;
        }

        return 
            this.GetFirst() == other.GetFirst()
            && this.GetSecond() == other.GetSecond();
    }

    public override bool Equals(object obj)
    {
        return this.Equals(obj as FlagPair);
    }

    /// <summary>
    /// The two hashes are OR-ed, so pairs with only one flag set collide with each other and with
    /// both set; equality still tells them apart.
    /// </summary>
    public override int GetHashCode()
    {
        bool hash = this.GetFirst();
        int setHash = hash.GetHashCode();
        bool valHash = this.GetSecond();
        return setHash | valHash.GetHashCode();
    }
}
