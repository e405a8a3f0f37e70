/*
 * Holds a two-part ASN.1 sequence: either an AlgorithmIdentifier carried in a tagged element or a
 * DigestAlgorithm, followed by an ImageInfo2. The private constructor parses a sequence and the
 * public constructors build one from parts. ToPrimitive writes the same shape back. Only one of
 * the first two fields is assigned on any path, and the public constructors reject null parts.
 */
using System;

internal sealed class AlgorithmParameters : Asn1Encodable
{
    /// <summary>
    /// Assigned only when the first element was tagged; ToPrimitive tests it first to choose which
    /// alternative to write.
    /// </summary>
    private readonly AlgorithmIdentifier mPrimaryKey;
    private readonly DigestAlgorithm mAlternateKey;
    private readonly ImageInfo2 mPadding;

    private AlgorithmParameters(Asn1Sequence sequence)
    {
        // Exactly two elements are required; a sequence of three, for example, throws with the
        // count 3 appended to the message.
        int count = sequence.Count;
        if (count != 2)
        {
            throw new ArgumentException(
                StringTable.GetString(1246002690) + count.ToString(), StringTable.GetString(1245998503));
        }

        Asn1Encodable first = sequence[0];
        // A tagged first element selects the AlgorithmIdentifier alternative; any other element is
        // read as a DigestAlgorithm.
        Source2 tagged = first as Source2;
        if (tagged != null)
            mPrimaryKey = AlgorithmIdentifier.GetInstance(Asn1Helper.GetObject(tagged, 0));
        else
            mAlternateKey = DigestAlgorithm.GetInstance(first);
        mPadding = ImageInfo2.GetInstance(sequence[1]);
    }

    public AlgorithmParameters(AlgorithmIdentifier primaryKey, ImageInfo2 padding)
    {
        mPrimaryKey = primaryKey ?? throw new
            ArgumentNullException(StringTable.GetString(1245998492));
        mPadding = padding ?? throw new
            ArgumentNullException(StringTable.GetString(1245998473));
    }

    public AlgorithmParameters(DigestAlgorithm alternateKey, ImageInfo2 padding)
    {
        mAlternateKey = alternateKey ?? throw new
            ArgumentNullException(StringTable.GetString(1245998470));
        mPadding = padding ?? throw new
            ArgumentNullException(StringTable.GetString(1245998451));
    }

    /// <summary>
    /// Returns null for null and returns an existing instance unchanged; anything else is read as a
    /// sequence and parsed.
    /// </summary>
    public static AlgorithmParameters FromObject(object obj)
    {
        if (obj == null)
            return null;
        AlgorithmParameters parameters = obj as AlgorithmParameters;
        if (parameters != null)
            return parameters;

        return new AlgorithmParameters(Asn1Sequence.GetInstance(obj));
    }

    public static AlgorithmParameters FromSource(Source2 source, bool isExplicit)
    {
        return new AlgorithmParameters(Asn1Sequence.GetInstance(source, isExplicit));
    }

    public static AlgorithmParameters FromSourceChecked(Source2 source, bool isExplicit)
    {
        return new AlgorithmParameters(Asn1Sequence.GetInstanceChecked(source, isExplicit));
    }

    public AlgorithmIdentifier GetPrimaryKey() => mPrimaryKey;

    public DigestAlgorithm GetAlternateKey() => mAlternateKey;

    public ImageInfo2 GetPadding() => mPadding;

    /// <summary>
    /// Wraps the AlgorithmIdentifier in ElementFactory3 with tag 0, mirroring the tagged form the
    /// parser accepts; otherwise the DigestAlgorithm is written directly, followed by the padding.
    /// </summary>
    public override Asn1Object ToPrimitive()
    {
        Asn1Vector vector = new Asn1Vector(2);
        if (mPrimaryKey != null)
            vector.Add(new ElementFactory3(true, 0, mPrimaryKey));
        else
            vector.Add(mAlternateKey);
        vector.Add(mPadding);
        return new DerSequence(vector);
    }
}
