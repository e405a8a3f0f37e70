/*
 * Holds an octet string and an integer index, and maps them to and from a two-element ASN.1
 * sequence with the octets first.
 */
using System;

internal sealed class TaggedPair : SerializableBase
{
	private readonly Header index;
	
	private readonly BlobValue permanentId;
	public TaggedPair(byte[] permanentID, int index)
	{
		permanentId = new AsnOctetString(permanentID);
		this.index = new Header(index);
	}
	private TaggedPair(ElementSet seq)
	{
		// Anything other than exactly two elements is rejected; elements of the wrong type fail at
		// the casts below.
		if (seq.Count() != 2)
		{
			throw new ArgumentException(StringPool.Lookup(-188230759), StringPool.Lookup(-188347000));
		}
		permanentId = (BlobValue) seq[0];
		index = (Header) seq[1];
	}
	
	/// <summary>
	/// An existing TaggedPair is returned as is and a sequence is parsed; anything else, null
	/// included, throws ArgumentException.
	/// </summary>
	public static TaggedPair Parse(object obj)
	{
		if (obj is TaggedPair)
		{
			return (TaggedPair) obj;
		}
		else if (obj is ElementSet)
		{
			return new TaggedPair((ElementSet)obj);
		}
		throw new ArgumentException(StringPool.Lookup(-188346979));
	}
	
	public byte[] ToBytes()
	{
		return ByteUtil.Clone(permanentId.GetOctets());
	}
	
	public int GetIndex()
	{
		return index.IntValue();
	}
	
	/// <summary>
	/// Element order must match the parsing constructor: octets, then index.
	/// </summary>
	public override Asn1Object GetIdentity()
	{
		SerializableBase[] v = new SerializableBase[2];
		v[0] = permanentId;
		v[1] = index;
		DerSequence s = new DerSequence(v);
		return s;
	}
}
