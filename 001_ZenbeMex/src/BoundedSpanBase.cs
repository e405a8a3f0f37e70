/// <summary>
/// Abstract BoundedValue capped at int.MaxValue. Its coverage and terminal tests read the
/// ProximityMode from apti, and both return false once apsw is true.
/// </summary>
internal abstract class BoundedSpanBase : BoundedValue
{
    protected BoundedSpanBase(ConstraintOwner owner, int value)
        : base(owner, value, 2147483647)
    {
    }

    /// <summary>
    /// Both values must also agree on abbu.
    /// </summary>
    internal override bool Covers(BoundedValue other)
    {
        if (apsw())
            return false;

        if (abbu() != other.abbu())
            return false;

        return apti() == ProximityMode.Start || apti() == ProximityMode.Both;
    }

    internal override bool HasKind()
    {
        return apti() != ProximityMode.None;
    }

    /// <summary>
    /// One above int.MinValue, unlike LowestValue, which returns int.MinValue itself.
    /// </summary>
    internal override NumberLimit ProxyMinimum()
    {
        return (NumberLimit)(-2147483647);
    }

    internal override NumberLimit LowestValue()
    {
        return (NumberLimit)int.MinValue;
    }

    protected override bool IsTerminal()
    {
        if (apsw())
            return false;

        return apti() == ProximityMode.End || apti() == ProximityMode.Both;
    }
}
