/*
 * Wraps a byte blob as an octet string and rebuilds it from either an existing instance or a
 * one-element set; GetIdentity wraps the blob in a single-item DER sequence.
 */
using System;

internal sealed class BinaryValue3 : SerializableBase
{
	internal BlobValue content;

	public BinaryValue3(byte[] data)
	{
		content = new AsnOctetString(data);
	}

	private BinaryValue3(ElementSet set)
	{
		// A set with any other count leaves content null, so GetBytes later returns null.
		if (set.Count() == 1)
		{
			content = (BlobValue)set[0];
		}
	}

	public static BinaryValue3 FromObject(object obj)
	{
		if (obj is BinaryValue3)
		{
			return (BinaryValue3)obj;
		}
		if (obj is ElementSet)
		{
			return new BinaryValue3((ElementSet)obj);
		}
		throw new ArgumentException(StringPool.Lookup(-188347314));
	}

	public byte[] GetBytes()
	{
		if (content == null)
		{
			return null;
		}
		return content.bjvb();
	}

	public override Asn1Object GetIdentity()
	{
		ElementCollection collection = new ElementCollection();
		collection.xha(new SerializableBase[1] { content });
		return new DerSequence(collection);
	}
}
