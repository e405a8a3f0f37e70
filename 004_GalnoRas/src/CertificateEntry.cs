/*
 * Models an ASN.1 entry made of a required request certificate and an optional certificate. It is
 * built either directly or from a sequence whose first element is the request certificate and
 * whose optional second element is a tagged certificate. GetContent encodes it back as a DER
 * sequence, adding the certificate only when it is present.
 */
using System;

internal sealed class CertificateEntry : AsnEncodable
{
    private readonly QuadrupleSequence _requestCertificate;
    private readonly Asn1Extension _certificate;

    public CertificateEntry(QuadrupleSequence requestCertificate, Asn1Extension certificate)
    {
        if (requestCertificate == null)
        {
            throw new ArgumentNullException("reqCert");
        }

        _requestCertificate = requestCertificate;
        _certificate = certificate;
    }

    private CertificateEntry(EncodableSequence sequence)
    {
        _requestCertificate = QuadrupleSequence.FromObject(sequence[0]);
        // The certificate is read only when the count is exactly 2, so with three or more elements
        // it stays null. The cast to Asn1TaggedObject throws if the second element is something
        // else.
        if (sequence.GetCount() == 2)
        {
            _certificate = Asn1Extension.FromTaggedObject((Asn1TaggedObject)sequence[1], true);
        }
    }

    public static CertificateEntry FromAsn1(Asn1TaggedObject obj, bool explicitly)
    {
        return FromObject(EncodableSequence.FromParser(obj, explicitly));
    }

    public static CertificateEntry FromObject(object obj)
    {
        // Null passes through as null and an existing instance is returned as is, so callers can
        // hand over either one without checking.
        if (obj == null || obj is CertificateEntry)
        {
            return (CertificateEntry)obj;
        }

        if (obj is EncodableSequence)
        {
            return new CertificateEntry((EncodableSequence)obj);
        }

        // Any other type, such as a non-sequence ASN.1 object, is rejected with an
        // ArgumentException.
        throw new ArgumentException("unknown object in factory: " + obj.GetType().Name, "obj");
    }

    public QuadrupleSequence GetRequestCertificate()
    {
        return _requestCertificate;
    }

    public Asn1Extension GetCertificate()
    {
        return _certificate;
    }

    public override PdfObject GetContent()
    {
        ItemList items = new ItemList(new AsnEncodable[] { _requestCertificate });
        if (_certificate != null)
        {
            items.AddRange(new AsnEncodable[] { new ByteValueEntry(true, 0, _certificate) });
        }
        return new DerSequence(items);
    }
}
