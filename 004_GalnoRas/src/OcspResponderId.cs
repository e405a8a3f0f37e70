/*
 * Wraps an identifier and an optional hash digest as an ASN.1 sequence of one or two elements.
 * FromObject builds an instance from an EncodableSequence and passes an existing instance or null
 * straight through. GetContent writes the identifier first and then the digest, but the digest
 * only when it is present.
 */
using System;

internal sealed class OcspResponderId : AsnEncodable
{
    private readonly OcspIdentifier identifier;
    private readonly HashDigest digest;

    /// <summary>
    /// Element 0 is required and read as the identifier, a second element becomes the digest, and
    /// any size outside 1 to 2 is rejected.
    /// </summary>
    private OcspResponderId(EncodableSequence seq)
    {
        if (seq == null)
            throw new ArgumentNullException("seq");
        if (seq.GetCount() < 1 || seq.GetCount() > 2)
            throw new ArgumentException("Bad sequence size: "
                                        + seq.GetCount(), "seq");

        identifier = OcspIdentifier.FromObject(seq[0]
            .GetContent());
        if (seq.GetCount() <= 1)
            return;
        digest = HashDigest.FromObject(seq[1]
            .GetContent());
    }

    public OcspResponderId(OcspIdentifier ocspIdentifier, HashDigest responderOcspType)
    {
        if (ocspIdentifier == null)
            throw new ArgumentNullException("ocspIdentifier");

        identifier = ocspIdentifier;
        // The digest may be null, in which case GetContent leaves it out of the sequence.
        digest = responderOcspType;
    }

    public static OcspResponderId FromObject(object a)
    {
        if (a == null || a is OcspResponderId)
            return (OcspResponderId) a;

        if (a is EncodableSequence)
            return new OcspResponderId((EncodableSequence) a);

        throw new ArgumentException(
            "Unknown object in 'OcspResponsesID' factory: "
            + a.GetType()
                .Name,
            "obj");
    }

    public OcspIdentifier GetOcspIdentifier() => identifier;

    public HashDigest GetExtensions() => digest;

    public override PdfObject GetContent()
    {
        var items = new ItemList(new AsnEncodable[] { identifier.GetContent() });
        if (digest != null)
            items.AddRange(new AsnEncodable[] { digest.GetContent() });
        return new DerSequence(items);
    }
}
