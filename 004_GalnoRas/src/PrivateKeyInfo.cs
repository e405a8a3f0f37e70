/*
 * Holds a private key info structure made of a version, an algorithm identifier, the key material
 * and optional attributes. GetInstance passes existing instances and null through unchanged. Any
 * other input is parsed from a sequence, and the version must be 0. GetContent rebuilds a
 * DerSequence in the same field order, writing the attributes only when present.
 */
#pragma warning disable
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

/**
 * <a href="http://tools.ietf.org/html/rfc5208">RFC 5208</a>: Private Key Info object.
 * <pre>
 * PrivateKeyInfo ::= SEQUENCE {
 *      version                   Version,
 *      privateKeyAlgorithm       PrivateKeyAlgorithmIdentifier,
 *      privateKey                PrivateKey,
 *      attributes           [0]  IMPLICIT Attributes OPTIONAL }
 *
 * Version ::= INTEGER {v1(0)} (v1,...)
 *
 * PrivateKey ::= OCTET STRING
 *
 * Attributes ::= SET OF Attribute
 * </pre>
 */
internal sealed class PrivateKeyInfo
    : AsnEncodable
{
    private readonly PdfObject _privateKey;
    private readonly CssValueTerm _algorithmId;
    private readonly Asn1Collection _attributes;

    public PrivateKeyInfo(CssValueTerm algID, PdfObject privateKey, Asn1Collection attributes)
    {
        _privateKey = privateKey;
        _algorithmId = algID;
        _attributes = attributes;
    }

    /// <summary>
    /// The elements are read strictly by position: version, algorithm, key, then optional
    /// attributes. Reordered input fails on the casts.
    /// </summary>
    private PrivateKeyInfo(EncodableSequence seq)
    {
        var e = seq.GetEnumerator();

        e.MoveNext();
        BigNumber version = ((OctetStringWrapper)e.Current).ToBigInteger();
        // Only version 0 is accepted; anything else throws ArgumentException.
        if (version.IntValue() != 0)
        {
            throw new ArgumentException("wrong version for private key info");
        }

        e.MoveNext();
        _algorithmId = CssValueTerm.CreateFromObject(e.Current);

        // An IOException from reading the key bytes is rethrown as ArgumentException, so callers
        // see one exception type for bad input.
        try
        {
            e.MoveNext();
            DerOctets2 data = (DerOctets2)e.Current;
            _privateKey = PdfObject.ReadFromBytes(data.GetEncoded());
        }
        catch (IOException)
        {
            throw new ArgumentException("Error recoverying private key from sequence");
        }

        // A fourth element is optional. It is read as a tagged collection with the false flag,
        // which matches how GetContent writes it.
        if (e.MoveNext())
        {
            _attributes = Asn1Collection.GetInstance((Asn1TaggedObject)e.Current, false);
        }
    }

    public static PrivateKeyInfo GetInstance(object obj)
    {
        // Null returns null, and an existing instance is returned as is without being re-parsed.
        if (obj == null || obj is PrivateKeyInfo)
        {
            return (PrivateKeyInfo)obj;
        }

        return new PrivateKeyInfo(EncodableSequence.FromObject(obj));
    }

    public CssValueTerm GetAlgorithmId()
    {
        return _algorithmId;
    }

    public PdfObject GetKeyMaterial()
    {
        return _privateKey;
    }

    public Asn1Collection GetAttributes()
    {
        return _attributes;
    }

    public override PdfObject GetContent()
    {
        AsnEncodable[] elements = new AsnEncodable[3];
        // Version 0 is always written, so an encoded result satisfies the constructor's version
        // check.
        elements[0] = new OctetStringWrapper(0);
        elements[1] = _algorithmId;
        elements[2] = new BinaryPartWriter(_privateKey);

        ItemList v = new ItemList(elements);

        // The attributes are appended under tag 0 with the false flag only when present. A null
        // collection leaves a three-element sequence.
        if (_attributes != null)
        {
            v.AddRange(new AsnEncodable[] { new ByteValueEntry(false, 0, _attributes) });
        }

        return new DerSequence(v);
    }
}
#pragma warning restore
