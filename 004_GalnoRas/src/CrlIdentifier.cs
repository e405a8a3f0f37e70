/*
 * Holds an issuer name, an update time and an optional number, and converts between them and a
 * sequence of two or three elements. FromObject parses sequences through the private constructor.
 * GetContent writes the same fields back in the same order, so encoding and parsing agree.
 */
using System;

internal sealed class CrlIdentifier
    : AsnEncodable
{
    private readonly IssuerName issuer;
    private readonly DateTimeValue thisUpdate;
    private readonly OctetStringWrapper crlNumber;

    private CrlIdentifier(EncodableSequence seq)
	{
		if (seq == null)
			throw new ArgumentNullException("seq");
		// A sequence with fewer than two or more than three elements is rejected before any field
		// is read.
		if (seq.GetCount() < 2 || seq.GetCount() > 3)
			throw new ArgumentException("Bad sequence size: " + seq.GetCount(), "seq");

		this.issuer = IssuerName.adnk(seq[0]);
		this.thisUpdate = DateTimeValue.zfb(seq[1]);

		if (seq.GetCount() > 2)
		{
			this.crlNumber = OctetStringWrapper.FromObject(seq[2]);
		}
	}

	public CrlIdentifier(IssuerName crlIssuer, System.DateTime dateTime, BigNumber crlNumber)
	{
		if (crlIssuer == null)
			throw new System.ArgumentNullException("crlIssuer");

		this.issuer = crlIssuer;
		this.thisUpdate = new DateTimeValue(dateTime);

		if (crlNumber != null)
		{
			this.crlNumber = new OctetStringWrapper(crlNumber);
		}
	}

	public static CrlIdentifier FromObject(object obj)
    {
        // Null comes back as null and an existing instance comes back unchanged; any other type
        // that is not an EncodableSequence throws.
        if (obj == null || obj is CrlIdentifier)
            return (CrlIdentifier)obj;

        if (obj is EncodableSequence)
            return new CrlIdentifier((EncodableSequence)obj);

        throw new System.ArgumentException("Unknown object in 'CrlIdentifier' factory: "
            + obj.GetType().Name, "obj");
    }

	public IssuerName GetIssuer()
    {
        return issuer;
    }

	public System.DateTime GetThisUpdate()
    {
        return thisUpdate.zfc();
    }

	public BigNumber GetDistributionPoint()
    {
		// Returns the optional third element as a BigNumber, or null when it was not supplied.
		return crlNumber == null ? null : crlNumber.ToBigInteger();
    }

	public override PdfObject GetContent()
    {
        ItemList items = new ItemList(new AsnEncodable[] { issuer.GetContent(), thisUpdate });
        if (crlNumber != null)
        {
            items.AddRange(new AsnEncodable[] { crlNumber });
        }
        return new DerSequence(items);
    }
}
