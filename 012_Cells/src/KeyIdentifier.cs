/*
 * Wraps an ASN.1 sequence made of a required header number followed by an optional item collection
 * and an optional bit string. Parsing fills the optional members from the sequence's elements, and
 * GetIdentity rebuilds a DER sequence from the same three members.
 */
using System;

internal sealed class KeyIdentifier : SerializableBase
{
	private Header key;

	private ItemCollection attributes;

	private DerBitString extension;

	public KeyIdentifier(ElementSet sequence)
	{
		key = Header.GetInstance(sequence[0]);
		attributes = null;
		extension = null;
		// With three or more elements, element 1 is the collection and element 2 the bit string.
		// With exactly two, the type of element 1 decides which member it fills, and with one
		// element both stay null.
		if (sequence.Count() > 2)
		{
			attributes = ItemCollection.FromObject(sequence[1]);
			extension = DerBitString.FromObject(sequence[2]);
		}
		else if (sequence.Count() > 1)
		{
			object obj = sequence[1];
			if (obj is DerBitString)
			{
				extension = DerBitString.FromObject(obj);
			}
			else
			{
				attributes = ItemCollection.FromObject(obj);
			}
		}
	}

	public KeyIdentifier(int number)
	{
		key = new Header(number);
	}

	public KeyIdentifier(int number, ItemCollection items)
	{
		key = new Header(number);
		attributes = items;
	}

	public KeyIdentifier(int number, ItemCollection items, NumberLabel label)
	{
		key = new Header(number);
		attributes = items;
		extension = label;
	}

	public static KeyIdentifier FromReader(Source source, bool explicitly)
	{
		return FromObject(ElementSet.FromAsn1Object(source, explicitly));
	}

	public static KeyIdentifier FromObject(object value)
	{
		if (value is KeyIdentifier)
		{
			return (KeyIdentifier)value;
		}
		if (value is ElementSet)
		{
			return new KeyIdentifier((ElementSet)value);
		}
		// Anything that is neither a KeyIdentifier nor an ElementSet, including null, throws
		// ArgumentException naming its type.
		throw new ArgumentException(StringPool.Lookup(-188232898) + StreamUtil.GetTypeName(value), StringPool.Lookup(-188232751));
	}

	public BigNumber2 Key()
	{
		return key.ToBigInteger();
	}

	public ItemCollection Attributes()
	{
		return attributes;
	}

	public DerBitString Extension()
	{
		return extension;
	}

	public override Asn1Object GetIdentity()
	{
		ElementCollection elements = new ElementCollection(new SerializableBase[1] { key });
		// Both optional members are passed to xha even when they are null.
		elements.xha(new SerializableBase[2] { attributes, extension });
		return new DerSequence(elements);
	}
}
