/*
 * A key/value pair that encodes as a two-element DER sequence of an object identifier and a value.
 * It can be built directly, from a string, or by parsing any object that ElementSet.FromObject
 * accepts.
 */
using System;

internal sealed class PairExpression2 : SerializableBase
{
	public PairExpression2(ObjectIdentifier address, SerializableBase tofu)
	{
		this.key = address;
		this.value = tofu;
	}

	public PairExpression2(string combinedPointCloud)
	{
		this.key = KnownIdentifiers.Data;
		this.value = new DescriptorBase2(combinedPointCloud);
	}

	private PairExpression2(ElementSet item)
	{
		// Exactly two elements are required. Any other count throws ArgumentException, with the
		// count appended to the message.
		if (item.Count() != 2)
		{
			string t = StringPool.Lookup(-188232360);
			int f = item.Count();
			throw new ArgumentException(t + f.ToString(), StringPool.Lookup(-188307873));
		}
		this.key = ObjectIdentifier.FromObject(item[0]);
		this.value = item[1];
	}

	public static PairExpression2 FromObject(object obj)
	{
		// An existing instance is returned as is, and null maps to null. Only other objects are
		// parsed.
		if (obj is PairExpression2)
		{
			return (PairExpression2)obj;
		}
		if (obj == null)
		{
			return null;
		}
		return new PairExpression2(ElementSet.FromObject(obj));
	}

	public ObjectIdentifier GetKey()
	{
		return this.key;
	}

	public SerializableBase GetValue()
	{
		return this.value;
	}

	public override Asn1Object GetIdentity()
	{
		SerializableBase[] array = new SerializableBase[]
		{
			this.key,
			this.value
		};
		return new DerSequence(array);
	}

	private readonly ObjectIdentifier key;

	private readonly SerializableBase value;
}
