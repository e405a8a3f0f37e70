/// <summary>
/// Assembles the to-be-signed part of a version-1 certificate from fields set one at a time, then
/// encodes it as a DER sequence. The setters only store their argument. The DateTimeValue overloads
/// wrap it in an Asn1Time first. Build requires all seven fields to be non-null and writes them in
/// a fixed order, wrapping the sequence in an AnnotationWrapper.
/// </summary>
internal sealed class TbsCertificateBuilder2
{
    internal ByteValueEntry defaultVersionTag = new ByteValueEntry(0, new OctetStringWrapper(0));
    internal OctetStringWrapper version;
    internal CssValueTerm serialNumber;
    internal IssuerName signature;
    internal Asn1Time issuer;
    internal Asn1Time validity;
    internal IssuerName subject;
    internal KeyParameterPair2 subjectPublicKeyInfo;

    public void SetVersion(OctetStringWrapper value)
    {
        version = value;
    }

    public void SetSerialNumber(CssValueTerm value)
    {
        serialNumber = value;
    }

    public void SetSignature(IssuerName value)
    {
        signature = value;
    }

    public void SetIssuer(Asn1Time value)
    {
        issuer = value;
    }

    /// <summary>
    /// Lets callers pass a raw DateTimeValue. It ends up as the same Asn1Time the other overload
    /// stores.
    /// </summary>
    public void SetIssuer(DateTimeValue value)
    {
        issuer = new Asn1Time(value);
    }

    public void SetValidity(Asn1Time value)
    {
        validity = value;
    }

    public void SetValidity(DateTimeValue value)
    {
        validity = new Asn1Time(value);
    }

    public void SetSubject(IssuerName value)
    {
        subject = value;
    }

    public void SetPublicKeyInfo(KeyParameterPair2 value)
    {
        subjectPublicKeyInfo = value;
    }

    public AnnotationWrapper Build()
    {
        // Throws InvalidOperationException if any one of the seven fields is still null, so
        // nothing partial is ever encoded.
        if (version == null || serialNumber == null || signature == null || issuer == null || validity == null || subject == null || subjectPublicKeyInfo == null)
        {
            throw new System.InvalidOperationException("not all mandatory fields set in V1 TBScertificate generator");
        }
        // The element order here is the encoding order. The two Asn1Time values, issuer then
        // validity, are grouped into an inner DerSequence of their own.
        return new AnnotationWrapper(new DerSequence(new AsnEncodable[]
        {
            version,
            serialNumber,
            signature,
            new DerSequence(new AsnEncodable[] { issuer, validity }),
            subject,
            subjectPublicKeyInfo
        }));
    }
}
