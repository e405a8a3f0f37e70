/*
 * Holds one of two ASN.1 alternatives, a DerOctets2 or an IssuerName, and encodes it as a tagged
 * entry. Wrap turns a loose object into this choice, and GetContent picks the tag from whichever
 * alternative was stored.
 */
using System;

internal sealed class AlgorithmIdentifier : AsnEncodable, IAsn1Choice
{
    private readonly AsnEncodable _id;

    public AlgorithmIdentifier(DerOctets2 id)
    {
        if (id == null)
        {
            throw new ArgumentNullException("id");
        }
        _id = id;
    }

    public AlgorithmIdentifier(IssuerName id)
    {
        if (id == null)
        {
            throw new ArgumentNullException("id");
        }
        _id = id;
    }

    public static AlgorithmIdentifier Wrap(object obj)
    {
        if (obj == null || obj is AlgorithmIdentifier)
        {
            return (AlgorithmIdentifier)obj;
        }
        if (obj is BinaryPartWriter)
        {
            return new AlgorithmIdentifier((BinaryPartWriter)obj);
        }
        if (obj is Asn1TaggedObject)
        {
            Asn1TaggedObject tagged = (Asn1TaggedObject)obj;
            // A tagged object of size one is read as an IssuerName. Any other size is read as a
            // DerOctets2.
            if (tagged.Size() == 1)
            {
                return new AlgorithmIdentifier(IssuerName.GetInstance(tagged, true));
            }
            return new AlgorithmIdentifier(DerOctets2.GetInstance(tagged, true));
        }
        return new AlgorithmIdentifier(IssuerName.GetInstance(obj));
    }

    public override PdfObject GetContent()
    {
        // Tag 2 marks the DerOctets2 alternative, and the IssuerName alternative gets tag 1.
        if (_id is DerOctets2)
        {
            return new ByteValueEntry(true, 2, _id);
        }
        return new ByteValueEntry(true, 1, _id);
    }
}
