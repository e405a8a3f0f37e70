internal sealed partial class PairedValues : NodeBase2
{
    private readonly Marker first;
    private readonly Marker second;

    /// <summary>
    /// Normalizes any input to a PairedValues. Null gives null, an existing instance is returned
    /// unchanged, and a CacheKey is converted and passed through this method again. Anything else
    /// is parsed as an ArgumentList.
    /// </summary>
    public static PairedValues FromObject(object o)
    {
        if (o == null)
            return null;

        PairedValues existing = o as PairedValues;
        if (existing != null)
            return existing;

        CacheKey obj = o as CacheKey;
        if (obj != null)
            return FromObject(CacheKey.ConvertKey(obj));

        return new PairedValues(ArgumentList.FromObject(o));
    }

    public static PairedValues CreateWithFlag(SourceStream taggedObject, bool declaredExplicit)
    {
        return new PairedValues(ArgumentList.FromStream(taggedObject, declaredExplicit));
    }

    public static PairedValues CreateWithOtherFlag(SourceStream taggedObject, bool declaredExplicit)
    {
        return new PairedValues(ArgumentList.ReadFromStream(taggedObject, declaredExplicit));
    }
    
    public Marker GetFirst()
    {
        return first;
    }

    public Marker GetSecond()
    {
        return second;
    }

    /// <summary>
    /// Encodes the pair as a two-element sequence, with first at index 0 and second at index 1,
    /// each added with the false flag.
    /// </summary>
    public override AsnObject ToSequence()
    {
        ItemList5 v = new ItemList5(2);
        v.eivr(false, 0, first);
        v.eivr(false, 1, second);

        return new ValueCollection2(v);
    }
}
