/*
 * Holds an ASN.1 pair made of a blob value followed by an object identifier. It is built from a
 * two-element sequence and encoded back as a DER sequence in the same order.
 */
using System;

internal sealed class ValuePair2 : SerializableBase
{
	private readonly BlobValue blobValue;
	private readonly ObjectIdentifier identifier;
	private ValuePair2(ElementSet elements)
	{
		// Any element count other than exactly two is rejected with an ArgumentException.
		if (elements.Count() != 2)
		{
			throw new ArgumentException(StringPool.Lookup(-188230759), StringPool.Lookup(-188231119));
		}
		this.blobValue = BlobValue.FromObject((object)elements[0]);
		this.identifier = ObjectIdentifier.FromObject((object)elements[1]);
	}
	public static ValuePair2 FromSource(Source source, bool isExplicit)
	{
		return ValuePair2.FromObject(ElementSet.FromAsn1Object(source, isExplicit));
	}
	public static ValuePair2 FromObject(object obj)
	{
		// Null comes back as null and an existing instance is returned as is. Only an ElementSet
		// is converted; anything else throws.
		if (obj == null || obj is ValuePair2)
		{
			ValuePair2 result = (ValuePair2)obj;
			return result;
		}
		if (obj is ElementSet)
		{
			return new ValuePair2((ElementSet)obj);
		}
		throw new ArgumentException(StringPool.Lookup(-188231081) + StreamUtil.GetTypeName(obj));
	}
	public override Asn1Object GetIdentity()
	{
		SerializableBase[] obj = new SerializableBase[2];
		obj[0] = this.blobValue;
		obj[1] = this.identifier;
		DerSequence value = new DerSequence(obj);
		return value;
	}
}
