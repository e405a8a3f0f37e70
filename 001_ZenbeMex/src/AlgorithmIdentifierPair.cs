/// <summary>
/// Holds an algorithm identifier plus an optional parameters node, built either from a one- or
/// two-element sequence or directly from the two parts. GetInstance returns null for null, returns
/// an existing instance unchanged, and otherwise converts the object with ArgumentList.FromObject.
/// Coerce differs: it throws on null, and it returns null when ArgumentList.FromElement yields no
/// list. The two tagged factories read the list from a SourceStream. ToPrimitive writes the
/// algorithm first and adds the parameters only when they are present, so a pair built from a
/// one-element sequence converts back to one element.
/// </summary>
internal sealed class AlgorithmIdentifierPair : NodeBase2
{
    private readonly ResourceKey2 algorithm;
    private readonly NodeBase2 parameters;

    [System.Obsolete("Use 'GetInstance' instead")]
    public AlgorithmIdentifierPair(ArgumentList seq) {
        int count = seq.Count;
        // Only counts of 1 or 2 are accepted. A count of 0 or 3 throws, and the count is appended
        // to the message.
        if (((count < 1) || (count > 2)))
            throw new System.ArgumentException(StringTable2.Lookup(-2077907819) + count.ToString(), StringTable2.Lookup(-2077929445));

        algorithm = ResourceKey2.eocj((object)seq[0]);
        // With no second element the parameters stay null, and that is what makes ToPrimitive emit
        // a single-element collection.
        parameters = ((count == 1) ? default(NodeBase2) : seq[1]);
    }

    public AlgorithmIdentifierPair(ResourceKey2 algID, NodeBase2 hash) {
        // The algorithm is required, but the parameters may be null.
        algorithm = algID ?? throw new System.ArgumentNullException(StringTable2.Lookup(-2077929456));
        parameters = hash;
    }

    #region [--- Static methods ---]

    /// <summary>
    /// Creates a new <see cref="AlgorithmIdentifierPair" /> instance.
    /// </summary>
    public static AlgorithmIdentifierPair GetInstance(object o)
    {
        if (o == null)
            return null;

        AlgorithmIdentifierPair di = o as AlgorithmIdentifierPair;
        if (di != null)
        {
            return di;
        }

        return new AlgorithmIdentifierPair(ArgumentList.FromObject(o));
    }

    public static AlgorithmIdentifierPair GetTagged(SourceStream taggedObj, bool isExplicit) => new AlgorithmIdentifierPair(ArgumentList.FromStream(taggedObj, isExplicit));

    public static AlgorithmIdentifierPair Coerce(NodeBase2 o)
    {
        if ((o == null))
            throw new System.ArgumentNullException(StringTable2.Lookup(-2077929459));

        AlgorithmIdentifierPair di = o as AlgorithmIdentifierPair;
        if ((di != null))
            return di;

        ArgumentList seq = ArgumentList.FromElement(o);
        if (seq != null)
            return new AlgorithmIdentifierPair(seq);

        return null;
    }

    public static AlgorithmIdentifierPair GetOptionalTagged(SourceStream taggedObject, bool @explicit) => new AlgorithmIdentifierPair(ArgumentList.ReadFromStream(taggedObject, @explicit));

    #endregion

    #region [--- Public methods ---]

    public ResourceKey2 GetAlgorithm() => algorithm;

    public NodeBase2 GetParameters() => parameters;

    public override AsnObject ToPrimitive()
    {
        return parameters != null ? new ValueCollection2((NodeBase2) algorithm, parameters) : new ValueCollection2((NodeBase2) algorithm);
    }

    #endregion
}
