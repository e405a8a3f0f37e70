/*
 * Holds a hash algorithm identifier with a hash value and converts the pair to and from a
 * two-element ASN.1 sequence. Parse accepts an existing instance or a sequence. The sequence
 * constructor reads element 0 as the algorithm and element 1 as the octet string. GetContent
 * writes them back in that same order, so parsing and encoding mirror each other.
 */
using System;

/**
 * <pre>
 *  OtherHashAlgAndValue ::= SEQUENCE {
 *       hashAlgorithm    AlgorithmIdentifier,
 *       hashValue        OtherHashValue }
 *  
 *  OtherHashValue ::= OCTET STRING
 * </pre>
 */
internal sealed class HashAlgorithmAndValue
    : AsnEncodable
{
    private readonly CssValueTerm hashAlgorithm;
    private readonly DerOctets2 hashValue;

    /// <summary>
    /// Returns null for null and returns an existing instance as it is. A sequence is wrapped in a
    /// new instance, and any other object throws ArgumentException naming its runtime type.
    /// </summary>
    public static HashAlgorithmAndValue Parse(
        object obj)
    {
        if (obj == null)
            return null;

        if (obj is HashAlgorithmAndValue)
            return (HashAlgorithmAndValue)obj;

        if (obj is EncodableSequence)
            return new HashAlgorithmAndValue((EncodableSequence)obj);

        throw new ArgumentException(
            "Unknown object in 'OtherHashAlgAndValue' factory: "
                 + obj.GetType().Name,
            "obj");
    }

    private HashAlgorithmAndValue(
        EncodableSequence seq)
    {
        if (seq == null)
            throw new ArgumentNullException("seq");
        if (seq.GetCount() != 2)
            throw new ArgumentException(
                "Bad sequence size: " + seq.GetCount(),
                "seq");

        hashAlgorithm = CssValueTerm.CreateFromObject(
            seq[0].GetContent());
        // A second element that is not a DerOctets2 throws InvalidCastException here, not
        // ArgumentException.
        hashValue = (DerOctets2)(object)seq[1].GetContent();
    }

    public HashAlgorithmAndValue(
        CssValueTerm hashAlgorithm,
        byte[] hashValue)
    {
        if (hashAlgorithm == null)
            throw new ArgumentNullException("hashAlgorithm");
        if (hashValue == null)
            throw new ArgumentNullException("hashValue");

        this.hashAlgorithm = hashAlgorithm;
        // The raw bytes are wrapped in a BinaryPartWriter, which the field type shows is a
        // DerOctets2.
        this.hashValue = new BinaryPartWriter(hashValue);
    }

    public HashAlgorithmAndValue(
        CssValueTerm hashAlgorithm,
        DerOctets2 hashValue)
    {
        if (hashAlgorithm == null)
            throw new ArgumentNullException("hashAlgorithm");
        if (hashValue == null)
            throw new ArgumentNullException("hashValue");

        this.hashAlgorithm = hashAlgorithm;
        this.hashValue = hashValue;
    }

    public CssValueTerm GetHashAlgorithm()
    {
        return this.hashAlgorithm;
    }

    public byte[] GetHashValue()
    {
        return hashValue.GetEncoded();
    }

    public override PdfObject GetContent()
    {
        AsnEncodable[] vec = new AsnEncodable[2];
        vec[0] = hashAlgorithm;
        vec[1] = hashValue;
        return new DerSequence(vec);
    }
}
