/*
 * Holds an ASN.1 pair of an object identifier and a qualifier. It can be built from both parts,
 * from a string (stored as a CPS qualifier in UTF-8 text), or from an existing two-element
 * sequence. It is encoded as a DER sequence with the identifier first.
 */
using System;

internal sealed class PairSequence : AsnEncodable
{
    internal readonly ObjectIdentifier qualifierId;

    internal readonly AsnEncodable qualifier;

    public PairSequence(ObjectIdentifier model, AsnEncodable qualifier)
    {
        qualifierId = model;
        this.qualifier = qualifier;
    }

    public PairSequence(string issuer)
    {
        qualifierId = PolicyQualifierId.Cps;
        qualifier = new Utf8Text(issuer);
    }

    private PairSequence(EncodableSequence seq)
    {
        // Any other element count is rejected, and element 0 must convert to an object identifier.
        if (seq.GetCount() != 2) {
            throw new ArgumentException("Bad sequence size: " + seq.GetCount(), "seq");
        }

        qualifierId = ObjectIdentifier.GetInstance(seq[0]);
        qualifier = seq[1];
    }

    public static PairSequence FromObject(object obj)
    {
        // An existing PairSequence is returned as is, not copied.
        if (obj is PairSequence) {
            return (PairSequence)obj;
        }

        if (obj is EncodableSequence) {
            return new PairSequence((EncodableSequence)obj);
        }

        throw new ArgumentException("unknown object in GetInstance: " + obj.GetType().FullName, "obj");
    }

    public override PdfObject GetContent()
    {
        return new DerSequence(new AsnEncodable[2] { qualifierId, qualifier });
    }
}
