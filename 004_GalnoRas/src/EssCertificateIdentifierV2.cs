/*
 * Holds a version-2 ESS certificate identifier made of a hash algorithm, a certificate hash and an
 * optional issuer serial. It is built either from those parts or, through FromObject, from a
 * parsed sequence, and GetContent encodes it back as a DER sequence. The algorithm is optional in
 * both directions: parsing gives DefaultHashAlgorithm to a sequence whose first element is an
 * octet string, and encoding leaves the algorithm out when it equals that default.
 */
using System;

internal sealed class EssCertificateIdentifierV2
    : AsnEncodable
{
    private readonly CssValueTerm hashAlgorithm;
    private readonly byte[] certHash;
    private readonly Envelope issuerSerial;

    private EssCertificateIdentifierV2(
        EncodableSequence seq)
    {
        // A sequence may hold at most three elements (algorithm, hash, issuer serial), and a
        // larger one is rejected before any element is read.
        if (seq.GetCount() > 3)
            throw new ArgumentException(
                "Bad sequence size: " + seq.GetCount(), nameof(seq));


        // offset moves through the elements. For example, [algorithm, hash] ends with offset 2 and
        // no issuer serial, while [hash, issuerSerial] keeps the default algorithm and reads the
        // issuer serial at index 1.
        int offset = 0;

        if (seq[0] is DerOctets2)
        {
            // See RFC 5035 for the explanation of defDigestAlgorithm optionality
            hashAlgorithm = DefaultHashAlgorithm;
        }
        else
        {
            hashAlgorithm = CssValueTerm.CreateFromObject(seq[offset++].GetContent());
        }

        certHash = DerOctets2.GetInstance(seq[offset++].GetContent()).GetEncoded();

        if (seq.GetCount() > offset)
        {
            issuerSerial = Envelope.FromObject(EncodableSequence.FromObject(
                seq[offset].GetContent()));
        }
    }

    public EssCertificateIdentifierV2(
        CssValueTerm algId,
        byte[] certHash,
        Envelope issuerSerial)
    {
        if (algId == null)
        {
            this.hashAlgorithm = DefaultHashAlgorithm;
        }
        else
        {
            this.hashAlgorithm = algId;
        }

        this.certHash = certHash;
        this.issuerSerial = issuerSerial;
    }

    private static readonly CssValueTerm DefaultHashAlgorithm =
        new CssValueTerm(NistOidRegistry.NistAlgorithmArc21Oid);

    public static EssCertificateIdentifierV2 FromObject(
        object obj)
    {
        if (obj == null)
            return null;

        if (obj is EssCertificateIdentifierV2)
            return (EssCertificateIdentifierV2)obj;

        if (obj is EncodableSequence)
            return new EssCertificateIdentifierV2((EncodableSequence)obj);

        throw new ArgumentException("unknown object in 'EssCertIDv2' factory : " + obj.GetType().Name + ".");
    }

    public CssValueTerm GetHashAlgorithm() => hashAlgorithm;

    /// <summary>
    /// Returns a copy, so callers cannot change the stored hash.
    /// </summary>
    public byte[] GetCertHash() => ArrayUtilities.CloneBytes(this.certHash);

    public Envelope GetIssuerSerial() => this.issuerSerial;

    public override PdfObject GetContent()
    {
        ItemList v = new ItemList(new AsnEncodable[0]);
        // Leaving out the default algorithm here matches the way the parsing constructor restores
        // it.
        if (!hashAlgorithm.Equals(DefaultHashAlgorithm))
        {
            v.AddRange(new AsnEncodable[] { hashAlgorithm });
        }
        v.AddRange(new AsnEncodable[] { new BinaryPartWriter(certHash).GetContent() });
        if (issuerSerial != null)
        {
            v.AddRange(new AsnEncodable[] { issuerSerial });
        }
        return new DerSequence(v);
    }
}
