/*
 * Wraps a DER sequence holding version 1, the key as an octet string, and optional context-tagged
 * parameters (tag 0) and public key (tag 1). The constructors build that sequence, FromObject
 * wraps an existing one, and the getters read it back by position or by tag.
 */
using System;
using System.Linq;

internal sealed class TaggedSequence : SerializableBase
{
	private readonly ElementSet sequence;
	[Obsolete("Use 'GetInstance' instead")]
	public TaggedSequence(ElementSet objSeq)
	{
		if (objSeq == null)
		{
			throw new ArgumentNullException(StringPool.Lookup(-188345492));
		}
		this.sequence = objSeq;
	}
	[Obsolete("Use constructor which takes 'orderBitLength' instead, to guarantee correct encoding")]
	public TaggedSequence(BigNumber2 key)
	{
		if (key == null)
		{
			throw new ArgumentNullException(StringPool.Lookup(-188345487));
		}
		this.sequence = new DerSequence(new SerializableBase[]
		{
			new Header(1),
			new AsnOctetString(key.anwf())
		});
	}
	[Obsolete("Use constructor which takes 'orderBitLength' instead, to guarantee correct encoding")]
	public TaggedSequence(BigNumber2 key, DerBitString publicKey, SerializableBase parameters)
	{
		if (key == null)
		{
			throw new ArgumentNullException(StringPool.Lookup(-188345478));
		}
		ElementCollection seq = new ElementCollection(new SerializableBase[]
		{
			new Header(1),
			new AsnOctetString(key.anwf())
		});
		if (parameters != null)
		{
			seq.xgz((SerializableBase)new AsnContextTag(true, 0, parameters));
		}
		if (publicKey != null)
		{
			seq.xgz((SerializableBase)new AsnContextTag(true, 1, (SerializableBase)publicKey));
		}
		this.sequence = new DerSequence(seq);
	}
	public TaggedSequence(int orderBitLength, BigNumber2 key, DerBitString publicKey, SerializableBase parameters)
	{
		if (key == null)
		{
			throw new ArgumentNullException(StringPool.Lookup(-188345521));
		}
		// The check compares orderBitLength with key.anwa(); the encoding length rounds up to
		// whole bytes, so 256 bits give 32 and 521 give 66.
		if (orderBitLength < key.anwa())
		{
			throw new ArgumentException(StringPool.Lookup(-188345520), StringPool.Lookup(-188345551));
		}
		byte[] privateKeyEncoding = FieldSize.baxz((orderBitLength + 7) / 8, key);
		ElementCollection seq = new ElementCollection(new SerializableBase[]
		{
			new Header(1),
			new AsnOctetString(privateKeyEncoding)
		});
		if (parameters != null)
		{
			seq.xgz((SerializableBase)new AsnContextTag(true, 0, parameters));
		}
		if (publicKey != null)
		{
			seq.xgz((SerializableBase)new AsnContextTag(true, 1, (SerializableBase)publicKey));
		}
		this.sequence = new DerSequence(seq);
	}
	/// <summary>
	/// Returns null for null, the same instance when already a TaggedSequence, and otherwise wraps
	/// ElementSet.FromObject(obj).
	/// </summary>
	public static TaggedSequence FromObject(object obj)
	{
		if (obj == null)
		{
			return null;
		}
		if (obj is TaggedSequence)
		{
			return (TaggedSequence)obj;
		}
		return new TaggedSequence(ElementSet.FromObject(obj));
	}
	public BigNumber2 GetFieldId()
	{
		// Element 1 holds the key octets in every sequence the building constructors produce.
		BlobValue octets = (BlobValue)this.sequence[1];
		return new BigNumber2(1, octets.bjvb());
	}
	public DerBitString GetParameters()
	{
		// Reads tag 1, which the constructors fill from publicKey.
		return (DerBitString)this.GetObjectInTag(1);
	}
	public Asn1Object GetPublicKey()
	{
		// Reads tag 0, which the constructors fill from parameters.
		return this.GetObjectInTag(0);
	}
	private Asn1Object GetObjectInTag(int tagNo)
	{
		// Returns the inner object of the first element whose GetCount equals tagNo, or null when
		// none does.
		foreach (object curObj in this.sequence)
		{
			Asn1Object obj = ((SerializableBase)curObj).GetIdentity();
			if (obj is Source)
			{
				Source tagged = (Source)obj;
				if (tagged.GetCount() == tagNo)
				{
					return tagged.GetInner();
				}
			}
		}
		return null;
	}
	public override Asn1Object GetIdentity()
	{
		return this.sequence;
	}
}
