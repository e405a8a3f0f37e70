/*
 * Wraps an Asn1Element identifier so it can be encoded. An instance is built either from a string
 * or through GetInstance, and GetContent forwards to the wrapped element.
 */
using System;

internal sealed class IdentifierWrapper : AsnEncodable
{
	private readonly Asn1Element _identifier;

	private IdentifierWrapper(Asn1Element identifier)
	{
		_identifier = identifier;
	}

	public IdentifierWrapper(string identifier)
	{
		_identifier = new Asn1Element(identifier);
	}

	public static IdentifierWrapper GetInstance(object obj)
	{
		// An existing wrapper is returned as the same instance, not copied.
		if (obj is IdentifierWrapper)
		{
			return (IdentifierWrapper)obj;
		}

		// Any INamedText is wrapped, and any other type throws ArgumentException naming that type.
		if (obj is INamedText)
		{
			return new IdentifierWrapper(Asn1Element.Wrap(obj));
		}

		throw new ArgumentException("Unknown object in GetInstance: " + obj.GetType().Name, nameof(obj));
	}

	public Asn1Element GetIdentifier()
	{
		return _identifier;
	}

	public override PdfObject GetContent()
	{
		return _identifier.GetContent();
	}
}
