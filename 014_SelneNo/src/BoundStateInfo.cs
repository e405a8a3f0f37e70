/// <summary>
/// Classifies a value node once, at construction: a non-pair node is marked owned when it is the
/// very Owner instance of the standard properties, compared by reference, and foreign otherwise,
/// while a pair node gets neither flag.
/// </summary>
sealed class BoundStateInfo : ValueNodeBase
{
    private readonly bool owned;
    private readonly bool foreign;
    private int? cachedId;

    private BoundStateInfo (ValueBase value) : base(value)
    {
        if (!IsPairNode())
        {
            if (object.ReferenceEquals(ValueCatalog.StandardProperties.Owner, value))
            {
                owned = true;
            }
            else
            {
                foreign = true;
            }
        }
    }

    internal static BoundStateInfo Create (ValueBase value)
    {
        return new BoundStateInfo(value);
    }

    public bool IsForeign ()
    {
        return foreign;
    }

    public bool IsOwned ()
    {
        return owned;
    }

    public int? GetCachedId ()
    {
        return cachedId;
    }
}
