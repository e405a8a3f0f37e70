/*
 * ASN.1 structure pairing a hash algorithm with a certificate hash. FromObject builds it from an
 * already-typed value or from a two-element encoded sequence. GetContent writes the same two
 * fields back out as a DER sequence.
 */
using System;

internal sealed class CertificateIdentifier2 : AsnEncodable
{
    private readonly CssValueTerm hashAlgorithm;
    private readonly byte[] certificateHash;

    private CertificateIdentifier2(EncodableSequence seq)
    {
        // Exactly two elements are accepted; for example a three-element sequence throws with "Bad
        // sequence size: 3".
        if (seq.GetCount() != 2)
        {
            throw new ArgumentException("Bad sequence size: " + seq.GetCount());
        }
        this.hashAlgorithm = CssValueTerm.CreateFromObject(seq[0]);
        this.certificateHash = DerOctets2.GetInstance((object)seq[1]).GetEncoded();
    }

    public CertificateIdentifier2(CssValueTerm hashAlgorithm, byte[] certificateHash)
    {
        if (hashAlgorithm == null)
        {
            throw new ArgumentNullException("hashAlgorithm");
        }
        if (certificateHash == null)
        {
            throw new ArgumentNullException("certificateHash");
        }
        this.hashAlgorithm = hashAlgorithm;
        // The hash is cloned on the way in and again in GetCertificateHash, so callers cannot
        // change the stored bytes through an array they hold.
        this.certificateHash = (byte[])certificateHash.Clone();
    }

    public static CertificateIdentifier2 FromObject(object obj)
    {
        // A null argument returns null, and an existing instance is returned unchanged rather than
        // copied.
        if (obj == null || obj is CertificateIdentifier2)
        {
            return (CertificateIdentifier2)obj;
        }
        if (obj is EncodableSequence seq)
        {
            return new CertificateIdentifier2(seq);
        }
        throw new ArgumentException("unknown object in factory: " + obj.GetType().Name, "obj");
    }

    public CssValueTerm GetHashAlgorithm()
    {
        return this.hashAlgorithm;
    }

    public byte[] GetCertificateHash()
    {
        return (byte[])this.certificateHash.Clone();
    }

    public override PdfObject GetContent()
    {
        // Element order matches the parsing constructor: the algorithm first, then the hash.
        return new DerSequence(new AsnEncodable[]
        {
            this.hashAlgorithm, new BinaryPartWriter(this.certificateHash),
        });
    }
}
