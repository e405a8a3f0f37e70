/*
 * Models a four-part ASN.1 structure made of an algorithm, two blob values and a header.
 * FromSource reads an element set, and FromObject accepts null, an existing TupleNode or an
 * ElementSet. The private constructor parses the set's elements by position. GetIdentity writes
 * them back as a DER sequence in the same order.
 */
using System;

internal sealed class TupleNode : SerializableBase
{
	private readonly Algorithm target;

	private readonly BlobValue first;

	private readonly BlobValue second;

	private readonly Header third;

	public TupleNode(Algorithm target, BlobValue first, BlobValue second, Header third)
	{
		this.target = target;
		this.first = first;
		this.second = second;
		this.third = third;
	}

	private TupleNode(ElementSet set)
	{
		// Exactly four elements are required, and any other count throws ArgumentException before
		// any field is read.
		if (set.Count() != 4)
		{
			throw new ArgumentException(StringPool.Lookup(-188230759), StringPool.Lookup(-188350445));
		}
		target = Algorithm.FromObject(set[0]);
		first = BlobValue.FromObject(set[1]);
		second = BlobValue.FromObject(set[2]);
		third = Header.FromObject(set[3]);
	}

	public static TupleNode FromSource(Source source, bool explicitly)
	{
		return FromObject(ElementSet.FromAsn1Object(source, explicitly));
	}

	public static TupleNode FromObject(object value)
	{
		// Null is returned as null and an existing instance is returned unchanged. Any other type
		// throws after its type name is added to the message.
		if (value == null || value is TupleNode)
		{
			return (TupleNode)value;
		}
		if (value is ElementSet)
		{
			return new TupleNode((ElementSet)value);
		}
		throw new ArgumentException(StringPool.Lookup(-188233160) + StreamUtil.GetTypeName(value), StringPool.Lookup(-188350236));
	}

	public Algorithm GetTarget()
	{
		return target;
	}

	public BlobValue GetFirst()
	{
		return first;
	}

	public BlobValue GetSecond()
	{
		return second;
	}

	public Header GetThird()
	{
		return third;
	}

	public override Asn1Object GetIdentity()
	{
		// The order must match the constructor's set[0..3] parsing so that a value read back from
		// its encoding keeps each field in its place.
		SerializableBase[] items = new SerializableBase[4];
		items[0] = target;
		items[1] = first;
		items[2] = second;
		items[3] = third;
		return new DerSequence(items);
	}
}
