/*
 * Wraps a mandatory CRL hash and an optional CRL identifier, either read from a one- or
 * two-element ASN.1 sequence or given directly. GetContent writes them back as a DER sequence that
 * includes the identifier only when it is present.
 */
using System;

internal sealed class CrlValidatedId 
	: AsnEncodable
{
	private readonly HashDigest crlHash;
	private readonly CrlIdentifier crlIdentifier;

	private CrlValidatedId(
        EncodableSequence seq)
	{
		if (seq == null)
			throw new ArgumentNullException("seq");

        int count = seq.GetCount();
		// Only sequences of 1 or 2 elements are accepted; for example, count 3 throws, and count 1
		// leaves the identifier null.
		if (count < 1 || count > 2)
			throw new ArgumentException("Bad sequence size: " + count, "seq");

		this.crlHash = HashDigest.FromObject(seq[0].GetContent());
		if (count > 1)
		{
			this.crlIdentifier = CrlIdentifier.FromObject(seq[1].GetContent());
		}
	}

	public CrlValidatedId(
        HashDigest        crlHash,
        CrlIdentifier     crlIdentifier)
	{
		if (crlHash == null)
			throw new ArgumentNullException("crlHash");

		this.crlHash = crlHash;
		this.crlIdentifier = crlIdentifier;
	}

	public static CrlValidatedId Create(object obj)
	{
		// A null input comes back as null and an existing instance is returned unchanged, so
		// callers can normalise any input with one call.
		if (obj == null || obj is CrlValidatedId)
			return (CrlValidatedId)obj;

		if (obj is EncodableSequence)
			return new CrlValidatedId((EncodableSequence)obj);

        throw new ArgumentException("Unknown object in 'CrlValidatedID' factory: "
            + obj.GetType().Name, "obj");
	}

	public HashDigest GetHash()
	{
		return this.crlHash;
	}

	public CrlIdentifier GetSecondary()
	{
		return this.crlIdentifier;
	}

    /**
     * @return the asn1 primitive representing this.
     */
	public override PdfObject GetContent()
	{
		ItemList v = new ItemList(new AsnEncodable[] { crlHash.GetContent() });

		if (this.crlIdentifier != null)
		{
			v.AddRange(new AsnEncodable[] { crlIdentifier.GetContent() });
		}
		return new DerSequence(v);
	}
}
