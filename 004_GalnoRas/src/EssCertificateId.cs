using System;

/// <summary>
/// Represents an <b>ESSCertID</b> object.
/// </summary>
/// <remarks>ESSCertID ::= SEQUENCE {
/// certHash                 Hash,
/// issuerSerial             IssuerSerial OPTIONAL }
/// </remarks>
internal sealed class EssCertificateId : AsnEncodable
{
    private DerOctets2 certHash;
    private Envelope issuerSerial;

    /// <summary>
    /// Initializes a new instance of the <b>EssCertificateId</b> class.
    /// </summary>
    /// <param name="seq">The sequence to extract values from</param>
    public EssCertificateId(EncodableSequence seq)
    {
        // Only one or two elements are accepted: the hash is required and the issuer serial is
        // optional. Zero or three elements throw.
        if (seq.GetCount() < 1 || seq.GetCount() > 2)
        {
            throw new ArgumentException("Bad sequence size: " + seq.GetCount());
        }

        this.certHash = DerOctets2.GetInstance((object)seq[0]);

        if (seq.GetCount() > 1)
        {
            this.issuerSerial = Envelope.FromObject(seq[1]);
        }
    }

    /// <summary>
    /// Initializes a new instance of the <b>EssCertificateId</b> class.
    /// </summary>
    /// <param name="hash">The certificate hash.</param>
    public EssCertificateId(byte[] hash)
    {
        // With only a hash, the issuer serial stays null and is left out of the encoding.
        this.certHash = new BinaryPartWriter(hash);
    }

    /// <summary>
    /// Initializes a new instance of the <b>EssCertificateId</b> class.
    /// </summary>
    /// <param name="hash">The certificate hash.</param>
    /// <param name="issuerSerial">The issuer serial.</param>
    public EssCertificateId(byte[] hash, Envelope issuerSerial)
    {
        this.certHash = new BinaryPartWriter(hash);
        this.issuerSerial = issuerSerial;
    }

    /// <summary>
    /// Gets an instance from the specified object.
    /// </summary>
    /// <param name="obj">An instance or a sequence.</param>
    /// <returns>The instance.</returns>
    public static EssCertificateId GetInstance(object obj)
    {
        // Null comes back as null, and an existing instance is returned itself, not copied.
        if (obj == null || obj is EssCertificateId)
        {
            return (EssCertificateId)obj;
        }

        if (obj is EncodableSequence)
        {
            return new EssCertificateId((EncodableSequence)obj);
        }
        throw new ArgumentException("unknown object in 'EssCertID' factory : " + obj.GetType().Name + ".");
    }

    /// <summary>
    /// Gets the certificate hash.
    /// </summary>
    /// <returns>The hash bytes.</returns>
    public byte[] GetCertHash()
    {
        return this.certHash.GetEncoded();
    }

    /// <summary>
    /// Gets the issuer serial.
    /// </summary>
    /// <returns>The issuer serial or null.</returns>
    public Envelope GetIssuerSerial()
    {
        return this.issuerSerial;
    }

    /// <summary>
    /// Gets the content as a sequence.
    /// </summary>
    public override PdfObject GetContent()
    {
        AsnEncodable[] items = new AsnEncodable[1];
        items[0] = this.certHash;
        ItemList v = new ItemList(items);
        // The issuer serial is appended only when set. A hash-only instance therefore encodes as a
        // one-element sequence, which the sequence constructor accepts.
        if (this.issuerSerial != null)
        {
            v.AddRange(new AsnEncodable[] { this.issuerSerial });
        }
        return new DerSequence(v);
    }
}
