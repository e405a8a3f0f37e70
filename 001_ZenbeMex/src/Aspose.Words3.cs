/// <summary>
/// ASN.1 value made of two elements, an ImageInfo2 followed by an Asn1Item, encoded as a DER
/// sequence in that order. Instances come from the constructor that checks both elements, or from
/// parsing a two-element sequence. GetInstance returns null for null input and returns an existing
/// PairSequence unchanged.
/// </summary>
internal sealed class PairSequence : Asn1Encodable {
    private readonly ImageInfo2 first;
    private readonly Asn1Item second;

    public PairSequence(ImageInfo2 first, Asn1Item second) {
        this.first = first ?? throw new System.ArgumentNullException(StringTable.Get(1245984323));
        this.second = second ?? throw new System.ArgumentNullException(StringTable.Get(1245984312));
    }

    [System.Obsolete("Use 'GetInstance' instead")]
    public PairSequence(Asn1Sequence sequence) {
        if (sequence == null) {
            throw new System.ArgumentNullException(StringTable.Get(1245984302));
        }
        // Only exactly two elements are accepted, and the actual count is passed into the
        // exception message.
        if (sequence.Count != 2) {
            throw new System.ArgumentException(string.Format(StringTable.Get(1245984283), sequence.Count), StringTable.Get(1245984242));
        }
        first = ImageInfo2.GetInstance(sequence[0]);
        second = Asn1Item.GetInstance(sequence[1]);
    }

    public static PairSequence GetInstance(object source) {
        if (source == null) {
            return null;
        }
        PairSequence pair = source as PairSequence;
        if (pair != null) {
            return pair;
        }
        // Any other object is converted by Asn1Sequence.GetInstance and then parsed through the
        // sequence constructor, so a wrong element count raises ArgumentException here.
        return new PairSequence(Asn1Sequence.GetInstance(source));
    }

    public static PairSequence GetInstance(Source2 source, bool explicitly) {
        return new PairSequence(Asn1Sequence.GetInstance(source, explicitly));
    }

    public static PairSequence GetTagged(Source2 source, bool explicitly) {
        return new PairSequence(Asn1Sequence.GetTagged(source, explicitly));
    }

    public Asn1Item GetSecond() {
        return second;
    }

    public ImageInfo2 GetFirst() {
        return first;
    }

    /// <summary>
    /// Returns the same first element as GetFirst.
    /// </summary>
    public ImageInfo2 GetFirstAlias() {
        return first;
    }

    /// <summary>
    /// The element order, first then second, matches the indices the sequence constructor reads, so
    /// encoding and parsing round-trip.
    /// </summary>
    public override Asn1Object ToAsn1Object() {
        return new DerSequence(first, second);
    }
}
