/*
 * Collects the fields of a certificate's to-be-signed part through setters and assembles them into
 * a DER sequence in Build. Build rejects missing mandatory fields. It then writes the fixed
 * fields, the subject or an empty sequence in its place, and the public key. The optional unique
 * IDs and extensions follow as tagged entries. Setters may run in any order; only Build fixes the
 * layout.
 */
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

internal sealed class TbsCertificateBuilder
{
    internal OctetStringWrapper version;

    internal CssValueTerm serialNumber;

    internal IssuerName issuer;

    internal Asn1Time notBefore;

    internal Asn1Time notAfter;

    internal IssuerName subject;

    internal KeyParameterPair2 publicKey;

    /// <summary>
    /// Build always writes this first, ahead of the version set through SetVersion.
    /// </summary>
    internal ByteValueEntry versionTag = new ByteValueEntry(0, new OctetStringWrapper(2));

    internal Asn1Extension extensions;

    /// <summary>
    /// Set when the extension found by anpr with Asn1Extension.anoo is marked critical; it lets
    /// Build accept a missing subject.
    /// </summary>
    private bool altNameCritical;

    private DerBitString issuerUniqueId;

    private DerBitString subjectUniqueId;

    public TbsCertificateBuilder()
    {
    }

    public void SetVersion(OctetStringWrapper x)
    {
        version = x;
    }

    public void SetSerialNumber(CssValueTerm name)
    {
        serialNumber = name;
    }

    public void SetIssuer(IssuerName signature)
    {
        issuer = signature;
    }

    /// <summary>
    /// The DateTimeValue overloads wrap the value in a new Asn1Time, while the Asn1Time overloads
    /// store the value as given.
    /// </summary>
    public void SetNotBefore(DateTimeValue start)
    {
        notBefore = new Asn1Time((PdfObject)start);
    }

    public void SetNotBefore(Asn1Time validity)
    {
        notBefore = validity;
    }

    public void SetNotAfter(DateTimeValue end)
    {
        notAfter = new Asn1Time((PdfObject)end);
    }

    public void SetNotAfter(Asn1Time validity)
    {
        notAfter = validity;
    }

    public void SetSubject(IssuerName subject)
    {
        this.subject = subject;
    }

    public void SetIssuerUniqueId(DerBitString issuerUID)
    {
        issuerUniqueId = issuerUID;
    }

    public void SetSubjectUniqueId(DerBitString subjectUID)
    {
        subjectUniqueId = subjectUID;
    }

    public void SetPublicKey(KeyParameterPair2 x)
    {
        publicKey = x;
    }

    public void SetExtensions(Asn1Extension extensions)
    {
        this.extensions = extensions;
        if (extensions != null)
        {
            ScopeKey scopeKey = extensions.anpr(Asn1Extension.anoo);
            if (scopeKey != null && scopeKey.ReadCritical())
            {
                altNameCritical = true;
            }
        }
    }

    public AnnotationWrapper Build()
    {
        // A null subject passes only when altNameCritical is set. For example, no subject and no
        // critical extension throws, while no subject with a critical one continues.
        if (version == null || serialNumber == null || issuer == null || notBefore == null || notAfter == null || (subject == null && !altNameCritical) || publicKey == null)
        {
            throw new InvalidOperationException("not all mandatory fields set in V3 TBScertificate generator");
        }
        // notBefore and notAfter form one validity sequence, in that order.
        DerSequence validity = new DerSequence(new AsnEncodable[2] { notBefore, notAfter });
        ItemList items = new ItemList(new AsnEncodable[5] { versionTag, version, serialNumber, issuer, validity });
        if (subject != null)
        {
            items.AddRange(new AsnEncodable[1] { subject });
        }
        else
        {
            // Without a subject, DerSequence.bhtk fills its slot so the public key keeps its
            // position.
            items.AddRange(new AsnEncodable[1] { DerSequence.bhtk });
        }
        items.AddRange(new AsnEncodable[1] { publicKey });
        if (issuerUniqueId != null)
        {
            // Optional parts follow the key in fixed order, with unique IDs tagged 1 and 2 and
            // extensions tagged 3; null parts are left out.
            items.AddRange(new AsnEncodable[1] { new ByteValueEntry(false, 1, issuerUniqueId) });
        }
        if (subjectUniqueId != null)
        {
            items.AddRange(new AsnEncodable[1] { new ByteValueEntry(false, 2, subjectUniqueId) });
        }
        if (extensions != null)
        {
            items.AddRange(new AsnEncodable[1] { new ByteValueEntry(3, extensions) });
        }
        return new AnnotationWrapper(new DerSequence(items));
    }
}
