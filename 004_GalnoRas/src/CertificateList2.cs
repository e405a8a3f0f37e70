/*
 * Wraps a three-element ASN.1 sequence made of a to-be-signed part, a signature algorithm and a
 * signature bit string. The factories return an existing instance unchanged, convert any other
 * non-null object or a tagged object into a sequence, and throw on null. The revoked-entry,
 * issuer, update-time and version accessors all delegate to the to-be-signed object. GetContent
 * re-encodes the three parts in the order the constructor reads them.
 */
using System;
using System.Collections;

internal sealed class CertificateList2 : AsnEncodable
{
    private readonly SequenceObject tbsCertList;
    private readonly CssValueTerm signatureAlgorithm;
    private readonly DerBitString signature;

    /// <summary>
    /// Requires exactly three elements. Index 0 is the to-be-signed part, 1 the algorithm and 2 the
    /// signature, and any other count throws ArgumentException.
    /// </summary>
    private CertificateList2(EncodableSequence seq)
    {
        if (seq.GetCount() != 3)
            throw new ArgumentException("sequence wrong size for CertificateList", "seq");

        this.tbsCertList = SequenceObject.Create(seq[0]);
        this.signatureAlgorithm = CssValueTerm.CreateFromObject(seq[1]);
        this.signature = DerBitString.GetInstance(seq[2]);
    }

    public static CertificateList2 GetInstance(Asn1TaggedObject obj, bool isExplicit)
    {
        return GetInstance(EncodableSequence.FromParser(obj, isExplicit));
    }

    /// <summary>
    /// Unlike some factories, null is rejected with an exception here rather than returned as null.
    /// </summary>
    public static CertificateList2 GetInstance(object obj)
    {
        if (obj is CertificateList2)
            return (CertificateList2)obj;

        if (obj != null)
            return new CertificateList2(EncodableSequence.FromObject(obj));

        throw new ArgumentException("null object in factory", "obj");
    }

    public SequenceObject TbsCertList()
    {
        return this.tbsCertList;
    }

    public EncodedPairSequence[] GetRevokedCertificateArray()
    {
        return this.tbsCertList.GetExtraItems();
    }

    public IEnumerable GetRevokedCertificates()
    {
        return this.tbsCertList.EnumerateExtraItems();
    }

    public CssValueTerm SignatureAlgorithm()
    {
        return this.signatureAlgorithm;
    }

    public DerBitString Signature()
    {
        return this.signature;
    }

    public int Version()
    {
        return this.tbsCertList.ComputeLength();
    }

    public IssuerName Issuer()
    {
        return this.tbsCertList.GetEntryType();
    }

    public Asn1Time ThisUpdate()
    {
        return this.tbsCertList.GetEntryValue();
    }

    public Asn1Time NextUpdate()
    {
        return this.tbsCertList.GetOptionalValue();
    }

    public override PdfObject GetContent()
    {
        // The element order must match the constructor's indexes, or re-reading this encoding
        // would assign the parts to the wrong fields.
        return new DerSequence(new AsnEncodable[] { this.tbsCertList, this.signatureAlgorithm, this.signature });
    }
}
