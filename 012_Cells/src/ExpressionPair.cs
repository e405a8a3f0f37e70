/*
 * Wraps a DER sequence that holds a required header and key identifier, followed by an optional
 * secondary item and an optional blob. FromObject returns an existing instance or parses an
 * element set, and GetIdentity writes the fields back out in that same order.
 */
using System;

internal sealed class ExpressionPair : SerializableBase
{
	private readonly Header header;

	private readonly KeyIdentifier keyIdentifier;

	private readonly SecondaryItem secondaryItem;

	private readonly BlobValue blobValue;

	/// <summary>
	/// Elements 0 and 1 are required. With exactly three elements, the third is stored as the blob
	/// when it is a BlobValue and as the secondary item otherwise. With four or more elements,
	/// indexes 2 and 3 fill both fields and any further elements are ignored.
	/// </summary>
	private ExpressionPair(ElementSet elements)
	{
		header = Header.FromObject(elements[0]);
		keyIdentifier = KeyIdentifier.FromObject(elements[1]);
		if (elements.Count() >= 3)
		{
			if (elements.Count() == 3)
			{
				SerializableBase item = elements[2];
				if (item is BlobValue)
				{
					blobValue = BlobValue.FromObject(item);
				}
				else
				{
					secondaryItem = SecondaryItem.FromObject(item);
				}
			}
			else
			{
				secondaryItem = SecondaryItem.FromObject(elements[2]);
				blobValue = BlobValue.FromObject(elements[3]);
			}
		}
	}

	/// <summary>
	/// Header and key identifier must not be null. The secondary item and blob may be null.
	/// </summary>
	public ExpressionPair(Header headerValue, KeyIdentifier keyId, SecondaryItem secondary, BlobValue blob)
	{
		if (headerValue == null)
		{
			throw new ArgumentNullException(StringPool.Lookup(-188221613));
		}
		if (keyId == null)
		{
			throw new ArgumentNullException(StringPool.Lookup(-188221660));
		}
		header = headerValue;
		keyIdentifier = keyId;
		secondaryItem = secondary;
		blobValue = blob;
	}

	public static ExpressionPair FromObject(object value)
	{
		if (value is ExpressionPair)
		{
			return (ExpressionPair)value;
		}
		if (value is ElementSet)
		{
			return new ExpressionPair((ElementSet)value);
		}
		// Any other input type ends here with an ArgumentException whose message includes the type
		// name of the value.
		throw new ArgumentException(StringPool.Lookup(-188222250) + StreamUtil.GetTypeName(value), StringPool.Lookup(-188221655));
	}

	public Header GetLeft()
	{
		return header;
	}

	public KeyIdentifier GetRight()
	{
		return keyIdentifier;
	}

	public SecondaryItem GetThird()
	{
		return secondaryItem;
	}

	public override Asn1Object GetIdentity()
	{
		// The required pair goes first and the optional pair is added after it, in the same
		// positions the parsing constructor reads.
		ElementCollection elements = new ElementCollection(new SerializableBase[2] { header, keyIdentifier });
		elements.AddOptional(new SerializableBase[2] { secondaryItem, blobValue });
		return new DerSequence(elements);
	}
}
