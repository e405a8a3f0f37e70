/*
 * ASN.1 certificate identifier made of a hash, either a bare octet string or an
 * algorithm-and-digest pair, optionally followed by an issuer serial. The parsing constructor
 * accepts sequences of one or two elements. The getters hide which hash form is stored, and
 * GetContent writes the same one- or two-element layout back as a DER sequence.
 */
using System;

internal sealed class OtherCertId2 : AsnEncodable
{
    private readonly AsnEncodable otherCertHash;

    private readonly Envelope issuerSerial;

    /// <summary>
    /// Rejects sequences of any size but 1 or 2. The first element's content type picks the hash
    /// form, and a second element, if present, becomes the issuer serial.
    /// </summary>
    public OtherCertId2(EncodableSequence seq)
    {
        if (seq.GetCount() < 1 || seq.GetCount() > 2)
        {
            throw new ArgumentException("Bad sequence size: " + seq.GetCount());
        }
        if (seq[0].GetContent() is DerOctets2)
        {
            otherCertHash = DerOctets2.GetInstance((object)seq[0]);
        }
        else
        {
            otherCertHash = AlgorithmAndBytes.FromObject(seq[0]);
        }
        if (seq.GetCount() > 1)
        {
            issuerSerial = Envelope.FromObject(EncodableSequence.FromObject(seq[1]));
        }
    }

    public OtherCertId2(CssValueTerm algId, byte[] digest)
    {
        otherCertHash = new AlgorithmAndBytes(algId, digest);
    }

    public OtherCertId2(CssValueTerm algId, byte[] digest, Envelope issuerSerial)
    {
        otherCertHash = new AlgorithmAndBytes(algId, digest);
        this.issuerSerial = issuerSerial;
    }

    /// <summary>
    /// Null gives null, and an existing instance is returned unchanged. A sequence is parsed, and
    /// any other type throws ArgumentException.
    /// </summary>
    public static OtherCertId2 GetInstance(object obj)
    {
        if (obj == null || obj is OtherCertId2)
        {
            return (OtherCertId2)obj;
        }
        if (obj is EncodableSequence)
        {
            return new OtherCertId2((EncodableSequence)obj);
        }
        throw new ArgumentException("unknown object in 'OtherCertID' factory : " + obj.GetType().Name + ".");
    }

    /// <summary>
    /// A bare octet string carries no algorithm identifier, so a fixed OID is returned for that
    /// form.
    /// </summary>
    public CssValueTerm GetHashAlgorithmOid()
    {
        if (otherCertHash.GetContent() is DerOctets2)
        {
            return new CssValueTerm("1.3.14.3.2.26");
        }
        return AlgorithmAndBytes.FromObject(otherCertHash).GetAlgorithm();
    }

    public byte[] GetHashValue()
    {
        if (otherCertHash.GetContent() is DerOctets2)
        {
            byte[] result = ((DerOctets2)otherCertHash.GetContent()).GetEncoded();
            return result;
        }
        byte[] result2 = AlgorithmAndBytes.FromObject(otherCertHash).GetPayload();
        return result2;
    }

    public Envelope GetIssuerSerial()
    {
        return issuerSerial;
    }

    /// <summary>
    /// The hash goes first, and the issuer serial is appended only when present. The output
    /// therefore always has the 1 or 2 elements the parsing constructor accepts.
    /// </summary>
    public override PdfObject GetContent()
    {
        ItemList asn1EncodableVector = new ItemList(new AsnEncodable[] { otherCertHash });
        if (issuerSerial != null)
        {
            asn1EncodableVector.AddRange(new AsnEncodable[] { issuerSerial });
        }
        return new DerSequence(asn1EncodableVector);
    }
}
