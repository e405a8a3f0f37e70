internal sealed partial class TwoFieldSequence : DocumentHandleBase
{
    private readonly Catalog firstValue;

    private readonly Catalog secondValue;

    /// <summary>
    /// Null gives null, and an existing instance is returned as is. A CacheKey is converted to its
    /// serialized form and resolved again by recursion, and any other object is wrapped through
    /// ValueList2.Create.
    /// </summary>
    public static TwoFieldSequence FromObject(object obj)
    {
        TwoFieldSequence sequence;
        if (obj == null)
            return null;

        sequence = obj as TwoFieldSequence;
        if (sequence != null)
            return sequence;

        CacheKey cacheKey = obj as CacheKey;
        if (cacheKey != null)
            return FromObject(CacheKey.ToSerializedKey(cacheKey));

        return new TwoFieldSequence(ValueList2.Create(obj));
    }

    public static TwoFieldSequence GetInstance(ValueSource2 d, bool e)
    {
        return new TwoFieldSequence(ValueList2.Create(d, e));
    }

    public static TwoFieldSequence GetTagged(ValueSource2 d, bool e)
    {
        return new TwoFieldSequence(ValueList2.CreateTagged(d, e));
    }

    public Catalog First()
    {
        return firstValue;
    }

    public Catalog Second()
    {
        return secondValue;
    }

    /// <summary>
    /// Builds a two-item list with the first value at index 0 and the second at index 1, each added
    /// with a false flag, then wraps it as the data handle.
    /// </summary>
    public override Asn1Object GetDataHandle()
    {
        ItemList d = new ItemList(2);
        d.Add(false, 0, (DocumentHandleBase)firstValue);
        d.Add(false, 1, (DocumentHandleBase)secondValue);
        return new ItemList2(d);
    }
}
