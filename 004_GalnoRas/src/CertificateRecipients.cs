/*
 * Holds a required certificate, an optional encrypted certificate and optional tagged additional
 * data, and moves them to and from an ASN.1 sequence. The private constructor reads a parsed
 * sequence by its element count. FromObject either returns an existing instance or parses a
 * sequence. GetContent writes the fields back as a DER sequence, with the optional parts as
 * entries 0 and 1.
 */
using System;

internal sealed class CertificateRecipients : AsnEncodable
{
    private readonly CertificateInfo certificate;
    private readonly EncryptedContentInfo encryptedCertificate;
    private readonly TaggedSequence4 additionalData;

    private CertificateRecipients(EncodableSequence sequence)
    {
        certificate = CertificateInfo.GetInstance(sequence[0]);
        // One element means a certificate only. With exactly two, the second element's tagged Size
        // decides its meaning: zero gives the encrypted certificate and anything else the
        // additional data. With three or more, elements 1 and 2 fill both fields and later
        // elements are ignored.
        if (sequence.GetCount() >= 2)
        {
            if (sequence.GetCount() == 2)
            {
                Asn1TaggedObject tagged = Asn1TaggedObject.GetInstance(sequence[1]);
                if (tagged.Size == 0)
                {
                    encryptedCertificate = EncryptedContentInfo.Parse(tagged.GetBaseObject());
                    return;
                }

                additionalData = TaggedSequence4.FromObject(tagged.GetBaseObject());
                return;
            }

            encryptedCertificate = EncryptedContentInfo.Parse(Asn1TaggedObject.GetInstance(sequence[1]));
            additionalData = TaggedSequence4.FromObject(Asn1TaggedObject.GetInstance(sequence[2]));
        }
    }

    public CertificateRecipients(CertificateInfo certificate, EncryptedContentInfo encryptedCertificate, TaggedSequence4 additionalData)
    {
        // Only the certificate is required; the other two may be null, and GetContent then leaves
        // them out.
        if (certificate == null)
        {
            throw new ArgumentNullException("certOrEncCert");
        }

        this.certificate = certificate;
        this.encryptedCertificate = encryptedCertificate;
        this.additionalData = additionalData;
    }

    public static CertificateRecipients FromObject(object value)
    {
        if (value is CertificateRecipients)
        {
            return (CertificateRecipients)value;
        }

        if (value is EncodableSequence)
        {
            return new CertificateRecipients((EncodableSequence)value);
        }

        // A null value also ends up here, where value.GetType() throws NullReferenceException
        // rather than ArgumentException.
        throw new ArgumentException("Invalid object: " + value.GetType().Name, "obj");
    }

    public CertificateInfo Certificate()
    {
        return certificate;
    }

    public EncryptedContentInfo EncryptionCertificate()
    {
        return encryptedCertificate;
    }

    public TaggedSequence4 AdditionalData()
    {
        return additionalData;
    }

    public override PdfObject GetContent()
    {
        // The certificate always comes first, followed by entry 0 and then entry 1 when they are
        // present.
        ItemList items = new ItemList(new AsnEncodable[] { certificate });
        if (encryptedCertificate != null)
        {
            items.AddRange(new AsnEncodable[] { new ByteValueEntry(true, 0, encryptedCertificate) });
        }

        if (additionalData != null)
        {
            items.AddRange(new AsnEncodable[] { new ByteValueEntry(true, 1, additionalData) });
        }

        return new DerSequence(items);
    }
}
