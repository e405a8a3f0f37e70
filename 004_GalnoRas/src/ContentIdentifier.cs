/*
 * Wraps a DerOctets2 and returns it as its ASN.1 content; Create passes null and existing
 * ContentIdentifier instances through unchanged, wraps a DerOctets2, and throws ArgumentException
 * for any other type.
 */
using System;

internal sealed class ContentIdentifier : AsnEncodable
{
	private DerOctets2 identifier;

	public ContentIdentifier(DerOctets2 identifier)
	{
		this.identifier = identifier;
	}

	public static ContentIdentifier Create(object value)
	{
		object obj = value;
		if (obj != null && !(obj is ContentIdentifier))
		{
			if (value is DerOctets2)
			{
				return new ContentIdentifier((DerOctets2)value);
			}
			throw new ArgumentException("unknown object in 'ContentIdentifier' factory : " + value.GetType().Name + ".");
		}
		return (ContentIdentifier)value;
	}

	public DerOctets2 GetIdentifier()
	{
		return identifier;
	}

	public override PdfObject GetContent()
	{
		return identifier;
	}
}
