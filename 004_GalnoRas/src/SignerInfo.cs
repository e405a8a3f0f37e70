/*
 * Holds an issuer name and an optional algorithm object and converts them to and from an encoded
 * sequence whose first item is the issuer and whose optional second item is the algorithm;
 * GetContent writes them back in that order.
 */
using System;
internal sealed class SignerInfo : AsnEncodable
{
    private readonly IssuerName issuer;
    private readonly PdfObject algorithm;

    public SignerInfo(IssuerName issuer, PdfObject algorithm)
    {
        // Only the issuer is required; a null algorithm is allowed and is left out of the encoded
        // sequence.
        if (issuer == null)
        {
            throw new ArgumentNullException("issuer");
        }
        this.issuer = issuer;
        this.algorithm = algorithm;
    }

    private SignerInfo(EncodableSequence seq)
    {
        issuer = IssuerName.GetInstance(seq[0]);
        if (seq.GetCount() > 1)
        {
            algorithm = seq[1].GetContent();
        }
    }

    public static SignerInfo CreateFromEncoded(Asn1TaggedObject obj, bool explicitly)
    {
        return Create(EncodableSequence.FromParser(obj, explicitly));
    }

    public static SignerInfo Create(object obj)
    {
        // Null yields null and an existing instance is returned as is; types other than a sequence
        // raise ArgumentException.
        if (obj == null || obj is SignerInfo)
        {
            return (SignerInfo)obj;
        }

        if (obj is EncodableSequence)
        {
            return new SignerInfo((EncodableSequence)obj);
        }

        throw new ArgumentException("unknown object in factory: " + obj.GetType().Name, "obj");
    }

    public IssuerName GetIssuer()
    {
        return issuer;
    }

    public PdfObject GetAlgorithm()
    {
        return algorithm;
    }

    public override PdfObject GetContent()
    {
        ItemList items = new ItemList(new AsnEncodable[] { issuer });
        if (algorithm != null)
        {
            items.AddRange(new AsnEncodable[] { algorithm });
        }
        return new DerSequence(items);
    }
}
