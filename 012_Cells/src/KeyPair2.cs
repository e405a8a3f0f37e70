/*
 * Holds an ObjectIdentifier paired with a BlobValue and converts the pair to and from a
 * two-element ASN.1 sequence. FromObject and CreateFrom parse an ElementSet in
 * identifier-then-value order, and GetIdentity writes a DerSequence in that same order.
 */
using System;

internal sealed class KeyPair2 : SerializableBase
{
	private readonly ObjectIdentifier primaryKey;

	private readonly BlobValue secondaryKey;

	public KeyPair2(ObjectIdentifier identifier, BlobValue value)
	{
		if (identifier == null)
		{
			throw new System.ArgumentNullException("hyperlinkString");
		}
		if (value == null)
		{
			throw new System.ArgumentNullException("range");
		}
		primaryKey = identifier;
		secondaryKey = value;
	}

	private KeyPair2(ElementSet elements)
	{
		// Any count other than exactly two is rejected before either element is converted, so a
		// short or long set never yields a partial pair.
		if (elements.Count() != 2)
		{
			throw new System.ArgumentException("tripletList.Count != 2", "hyperlinkPtgDataNode");
		}
		primaryKey = ObjectIdentifier.FromObject(elements[0]);
		secondaryKey = BlobValue.FromObject(elements[1]);
	}

	public static KeyPair2 CreateFrom(Source source, bool explicitTag)
	{
		return FromObject(ElementSet.FromAsn1Object(source, explicitTag));
	}

	public static KeyPair2 FromObject(object obj)
	{
		// Null is returned as null and an existing instance as itself; only an ElementSet is
		// parsed, and any other type throws.
		if (obj == null || obj is KeyPair2)
		{
			return (KeyPair2)obj;
		}
		if (obj is ElementSet)
		{
			return new KeyPair2((ElementSet)obj);
		}
		throw new System.ArgumentException("Object class should be: HyperlinkPtg. Found: " + StreamUtil.GetTypeName(obj), "hyperlink");
	}

	public ObjectIdentifier PrimaryKey()
	{
		return primaryKey;
	}

	public BlobValue SecondaryKey()
	{
		return secondaryKey;
	}

	public override Asn1Object GetIdentity()
	{
		// The element order must match the private constructor, which reads index 0 as the
		// identifier and index 1 as the value.
		SerializableBase[] array = new SerializableBase[2];
		array[0] = primaryKey;
		array[1] = secondaryKey;
		return new DerSequence(array);
	}
}
