/*
 * Holds the four parts that identify a certificate (hash algorithm, issuer name hash, issuer key
 * hash and serial number) and converts between them and a DER sequence. FromObject either passes
 * an existing instance through or parses an encoded sequence by position. GetContent writes the
 * fields back in that same order, so the two must stay aligned.
 */
using System;
internal sealed class CertificateIdentifier : AsnEncodable
{
    private DerOctets2 hashAlgorithm;
    private CssValueTerm issuerNameHash;
    private OctetStringWrapper issuerKeyHash;
    private CssValueTerm serialNumber;

    private CertificateIdentifier(EncodableSequence sequence)
    {
        // Fields are read strictly by index 0 to 3, and no element-count check is made here,
        // unlike the LdsVersionInfo parser.
        hashAlgorithm = DerOctets2.GetInstance((object)sequence[0]);
        issuerNameHash = CssValueTerm.CreateFromObject((object)sequence[1]);
        issuerKeyHash = OctetStringWrapper.FromObject((object)sequence[2]);
        serialNumber = CssValueTerm.CreateFromObject((object)sequence[3]);
    }

    public CertificateIdentifier(DerOctets2 hashAlgorithm, CssValueTerm issuerNameHash, OctetStringWrapper issuerKeyHash, CssValueTerm serialNumber)
    {
        this.hashAlgorithm = hashAlgorithm;
        this.issuerNameHash = issuerNameHash;
        this.issuerKeyHash = issuerKeyHash;
        this.serialNumber = serialNumber;
    }

    public static CertificateIdentifier FromObject(object obj)
    {
        if (obj is CertificateIdentifier)
        {
            return (CertificateIdentifier)obj;
        }

        if (obj is EncodableSequence)
        {
            return new CertificateIdentifier((EncodableSequence)obj);
        }

        // Unlike LdsVersionInfo.FromObject, no generic conversion to a sequence is tried, so only
        // the two exact types are accepted.
        throw new System.ArgumentException("Invalid object: " + obj.GetType().Name, "obj");
    }

    public DerOctets2 HashAlgorithm()
    {
        return hashAlgorithm;
    }

    public CssValueTerm IssuerNameHash()
    {
        return issuerNameHash;
    }

    public OctetStringWrapper IssuerKeyHash()
    {
        return issuerKeyHash;
    }

    public CssValueTerm SerialNumber()
    {
        return serialNumber;
    }

    public override PdfObject GetContent()
    {
        // The element order mirrors the indices read in the private constructor, so an identifier
        // that is encoded and then parsed again round-trips.
        AsnEncodable[] elements = { hashAlgorithm, issuerNameHash, issuerKeyHash, serialNumber };
        return new DerSequence(elements);
    }
}
