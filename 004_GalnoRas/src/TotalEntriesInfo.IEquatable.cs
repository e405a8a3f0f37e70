/*
 * Holds two read-only booleans with value equality and four shared instances, one for each
 * combination of flags. The == operator resolves reference identity and null before deferring to
 * Equals, which compares both flags.
 */
using System;
using System.Diagnostics;

internal sealed class FlagPair : IEquatable<FlagPair>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly bool _first;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly bool _second;

    public FlagPair(bool first, bool second)
    {
        _first = first;
        _second = second;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly FlagPair None =
        new FlagPair(false, false);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly FlagPair OnlyFirst =
        new FlagPair(true, false);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly FlagPair OnlySecond =
        new FlagPair(false, true);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly FlagPair Both =
        new FlagPair(true, true);

    public bool GetFirstFlag()
    {
        return _first;
    }

    public bool GetSecondFlag()
    {
        return _second;
    }

    /// <summary>
    /// Two nulls are equal through the reference check; a null left with a non-null right is
    /// unequal; a non-null left with a null right reaches Equals, which returns false.
    /// </summary>
    public static bool operator ==(FlagPair left, FlagPair right)
    {
        if (ReferenceEquals(left, right))
            return true;

        if (ReferenceEquals(left, null))
            return false;

        return left.Equals(right);
    }

    public static bool operator !=(FlagPair left, FlagPair right)
    {
        return !(left == right);
    }

    public bool Equals(FlagPair other)
    {
        if (ReferenceEquals(other, null))
            return false;

        return GetFirstFlag() == other.GetFirstFlag() && GetSecondFlag() == other.GetSecondFlag();
    }

    public override bool Equals(object other)
    {
        // The as cast turns null or a non-FlagPair into null, so both compare unequal.
        return Equals(other as FlagPair);
    }

    public override int GetHashCode()
    {
        // The OR of the two bool hashes gives equal pairs equal hashes; OnlyFirst and OnlySecond
        // both hash to 1, and Equals tells them apart.
        return GetFirstFlag().GetHashCode() | GetSecondFlag().GetHashCode();
    }
}
