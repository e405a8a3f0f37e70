/*
 * Wraps three ASN.1 parts: an octet value, a key header and an optional KeyIdentifier. It is built
 * from raw bytes and a number, or from an ElementSet. GetIdentity writes the first two parts and
 * then the parameters into a DER sequence.
 */
using System;

internal sealed class Item2 : SerializableBase
{
	private readonly BlobValue algorithmId;

	private readonly Header keyData;

	private readonly KeyIdentifier parameters;

	public BlobValue GetAlgorithmId()
	{
		return this.algorithmId;
	}

	public Header GetKeyData()
	{
		return this.keyData;
	}

	public KeyIdentifier GetParameters()
	{
		return this.parameters;
	}

	/// <summary>
	/// Elements 0 and 1 are always read. Element 2 is read only when there are more than two, and
	/// any elements after it are ignored.
	/// </summary>
	private Item2(ElementSet elements)
	{
		this.algorithmId = BlobValue.FromObject(elements[0]);
		this.keyData = Header.GetInstance(elements[1]);
		if (elements.Count() > 2)
		{
			this.parameters = KeyIdentifier.bynu(elements[2]);
		}
	}

	public Item2(byte[] data, BigNumber2 value)
	{
		this.algorithmId = new AsnOctetString(data);
		this.keyData = new Header(value);
	}

	public Item2(byte[] data, BigNumber2 value, KeyIdentifier parameters)
	{
		this.algorithmId = new AsnOctetString(data);
		this.keyData = new Header(value);
		this.parameters = parameters;
	}

	/// <summary>
	/// An existing Item2 is returned as is and an ElementSet is parsed; any other value, null
	/// included, reaches the ArgumentException path.
	/// </summary>
	public static Item2 Parse(object value)
	{
		if (value is Item2)
		{
			return (Item2)value;
		}
		if (value is ElementSet)
		{
			return new Item2((ElementSet)value);
		}
		throw new ArgumentException(StringPool.Lookup(-188222250) + StreamUtil.GetTypeName(value), StringPool.Lookup(-188221646));
	}

	public override Asn1Object GetIdentity()
	{
		ElementCollection elements = new ElementCollection(new SerializableBase[]
		{
			this.algorithmId,
			this.keyData
		});
		elements.xha(new SerializableBase[]
		{
			this.parameters
		});
		return new DerSequence(elements);
	}
}
