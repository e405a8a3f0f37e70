/*
 * Models an ASN.1 sequence of an algorithm identifier followed by an optional inner sequence.
 * Instances come from a parsed sequence, from the two parts, or through the factories. ToPrimitive
 * writes the pair back as a DER sequence and leaves out the second part when it is null.
 */
using System;

internal sealed class TwoPartSequence : Asn1Encodable
{
    private readonly AlgorithmIdentifier2 first;
    private readonly Asn1Sequence second;

    [Obsolete("Use 'GetInstance' instead")]
    public TwoPartSequence(Asn1Sequence sequence)
    {
        // Only one or two elements are accepted. The first must convert to an algorithm
        // identifier, and the second, if present, to a sequence.
        int count = sequence.Count;
        if (count < 1 || count > 2)
            throw new ArgumentException(StringTable.GetString(1246002690) + count, StringTable.GetString(1245987013));

        first = AlgorithmIdentifier2.GetInstance(sequence[0]);
        if (count > 1) second = Asn1Sequence.GetInstance(sequence[1]);
    }

    public TwoPartSequence(AlgorithmIdentifier2 algorithm) : this(algorithm, null) { }

    public TwoPartSequence(AlgorithmIdentifier2 algorithm, Asn1Sequence parameters)
    {
        first = algorithm ?? throw new ArgumentNullException(StringTable.GetString(1245986994));
        second = parameters;
    }

    public static TwoPartSequence FromObject(object source)
    {
        // Null maps to null and an existing instance is returned as is; anything else is converted
        // to a sequence first.
        if (source == null) return null;
        TwoPartSequence existing = source as TwoPartSequence;
        if (existing != null) return existing;
        return new TwoPartSequence(Asn1Sequence.GetInstance(source));
    }

    public static TwoPartSequence FromDataWithFlag(Source2 data, bool flag) { return new TwoPartSequence(Asn1Sequence.GetInstance(data, flag)); }
    public static TwoPartSequence FromDataWithMode(Source2 data, bool flag) { return new TwoPartSequence(Asn1Sequence.GetInstanceFromTag(data, flag)); }

    public AlgorithmIdentifier2 First() { return first; }
    public Asn1Sequence Second() { return second; }

    public override Asn1Object ToPrimitive()
    {
        Asn1Vector vector = new Asn1Vector(2);
        vector.Add(first);
        vector.AddOptional(second);
        return new DerSequence(vector);
    }
}
