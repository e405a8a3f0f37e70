/*
 * Holds an ASN.1 structure made of a required header plus two optional parts, an mbj key value and
 * an ojw trailer, and encodes it as a DER sequence. The Wrap overloads turn objects or tagged
 * sources into instances, returning the same object when it is already an instance. Encode writes
 * the header first, then the two optional parts under tags 0 and 1.
 */
using System;

internal sealed class EncryptionInfo2 : Asn1Encodable
{
    private readonly xhd headerValue;

    private readonly mbj encryptedKeyValue;

    private readonly ojw trailerValue;

    public EncryptionInfo2(xhd header)
        : this(header, (mbj)null, null)
    {
    }

    /// <summary>
    /// Accepts a ParseResult for the key part; a null value stays null instead of being wrapped in
    /// an mbj.
    /// </summary>
    [Obsolete("Use constructor with EncryptedKey instead")]
    public EncryptionInfo2(xhd issuerAndSerialNumber, ParseResult keyEncryptionAlgorithm, ojw encryptedKey)
        : this(issuerAndSerialNumber, keyEncryptionAlgorithm == null ? null : new mbj(keyEncryptionAlgorithm), encryptedKey)
    {
    }

    public EncryptionInfo2(xhd issuerAndSerialNumber, mbj keyEncryptionAlgorithm, ojw encryptedKey)
    {
        // Only the header is required; the key and trailer may be null, as the single-argument
        // constructor passes them.
        headerValue = issuerAndSerialNumber ?? throw new ArgumentNullException(StringTable.cgza(1246002213));
        encryptedKeyValue = keyEncryptionAlgorithm;
        trailerValue = encryptedKey;
    }

    public static EncryptionInfo2 Wrap(object obj)
    {
        // Unlike the Asn1Encodable overload, a null input gives null here rather than throwing.
        if (obj == null)
        {
            return null;
        }

        if (obj is EncryptionInfo2 info)
        {
            return info;
        }

        return new EncryptionInfo2(Asn1Sequence.brye(obj));
    }

    public static EncryptionInfo2 Wrap(Source2 tagged, bool isExplicit)
    {
        return new EncryptionInfo2(Asn1Sequence.brye(tagged, isExplicit));
    }

    public static EncryptionInfo2 Wrap(Asn1Encodable obj)
    {
        if (obj == null)
        {
            throw new ArgumentNullException(StringTable.cgza(1246002194));
        }

        if (obj is EncryptionInfo2 e)
        {
            return e;
        }

        Asn1Sequence sequence = Asn1Sequence.brye(obj);
        if (sequence != null)
            return new EncryptionInfo2(sequence);
        return null;
    }

    public static EncryptionInfo2 WrapAlternate(Source2 tagged, bool isExplicit)
    {
        return new EncryptionInfo2(Asn1Sequence.bryf(tagged, isExplicit));
    }

    public xhd GetHeader()
    {
        return headerValue;
    }

    public mbj GetEncryptedKey()
    {
        return encryptedKeyValue;
    }

    public ojw GetTrailer()
    {
        return trailerValue;
    }

    public override Asn1Object Encode()
    {
        Asn1Vector v = new Asn1Vector(3);

        v.acer(headerValue);
        // Order is fixed: the header goes in untagged, then the key and trailer with tags 0 and 1,
        // each added with the flag true.
        v.acer(true, 0, encryptedKeyValue);
        v.acer(true, 1, trailerValue);

        return new DerSequence(v);
    }
}
