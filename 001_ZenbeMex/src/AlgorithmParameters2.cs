/*
 * Holds an algorithm value and optional parameters, read from or written as a sequence of one or
 * two elements. FromObject, FromTaggedObject and FromExplicitTagged each obtain an ArgumentList
 * and pass it to the private constructor. That constructor takes the first element as the
 * CertificateChain2 and any second element as the AsnObject. ToAsn1Object writes the two values
 * back in the same order through ItemList5.
 */
using System;

internal sealed class AlgorithmParameters2
    : NodeBase2
{
    private readonly CertificateChain2 _issuer;
    private readonly AsnObject _serialNumber;

    public AlgorithmParameters2(CertificateChain2 issuer)
        : this(issuer, null)
    {
    }

    /// <summary>
    /// Only the first value is required: a null issuer throws ArgumentNullException, while
    /// serialNumber may be null.
    /// </summary>
    public AlgorithmParameters2(CertificateChain2 issuer, AsnObject serialNumber)
    {
        this._issuer = issuer ?? throw new ArgumentNullException("issuer");
        this._serialNumber = serialNumber;
    }

    private AlgorithmParameters2(ArgumentList seq)
    {
        int count = seq.Count;
        if (count < 1 || count > 2)
            throw new ArgumentException("Bad sequence size: " + count, "seq");

        int slft = 0;

        _issuer = CertificateChain2.FromObject(seq[slft++]);
        if (slft < count)
            _serialNumber = seq[slft++].zip();

        if (slft != count)
            throw new ArgumentException("Unexpected elements in sequence", "seq");
    }

    public static AlgorithmParameters2 FromObject(object obj)
    {
        if (obj == null)
            return null;

        // An existing instance is returned as it is, not rebuilt.
        if (obj is AlgorithmParameters2)
            return (AlgorithmParameters2)obj;

        return new AlgorithmParameters2(ArgumentList.FromObject(obj));
    }

    public static AlgorithmParameters2 FromTaggedObject(SourceStream taggedObject, bool explicitly)
    {
        return new AlgorithmParameters2(ArgumentList.FromStream(taggedObject, explicitly));
    }

    public static AlgorithmParameters2 FromExplicitTagged(SourceStream taggedObject, bool detail)
    {
        return new AlgorithmParameters2(ArgumentList.ReadFromStream(taggedObject, detail));
    }

    public CertificateChain2 GetAlgorithm()
    {
        return _issuer;
    }

    public AsnObject GetParameters()
    {
        return _serialNumber;
    }

    public override AsnObject ToAsn1Object()
    {
        ItemList5 v = new ItemList5(2);

        v.eivr(_issuer);
        v.eivt(_serialNumber);

        return new ValueCollection2(v);
    }
}
