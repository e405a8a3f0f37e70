/*
 * Holds an optional Header and a BlobValue. They come from raw bytes or from an ElementSet passed
 * to FromObject, and GetIdentity writes them back out as a DerSequence with the Header first.
 */
using System;

internal sealed class Asn1Wrapper : SerializableBase
{
	internal Header Version;

	internal BlobValue Body;

	public Asn1Wrapper(byte[] contents)
	{
		Body = new AsnOctetString(contents);
	}

	public Asn1Wrapper(int tagNo, byte[] contents)
	{
		Version = new Header(tagNo);
		Body = new AsnOctetString(contents);
	}

	private Asn1Wrapper(ElementSet seq)
	{
		int num = 0;
		// A one-element set carries only the body; any other count takes element 0 as the Header
		// and the next element as the body.
		if (seq.Count() != 1)
		{
			Version = (Header)seq[0];
			num++;
		}
		Body = (BlobValue)seq[num];
	}

	public static Asn1Wrapper FromObject(object obj)
	{
		if (obj is ElementSet)
		{
			return new Asn1Wrapper((ElementSet)obj);
		}
		throw new ArgumentException(StringPool.Lookup(-188232898) + StreamUtil.GetTypeName(obj), StringPool.Lookup(-188346246));
	}

	public BigNumber2 GetVersion()
	{
		if (Version != null)
		{
			return Version.abwx();
		}
		return null;
	}

	public byte[] GetOctets()
	{
		return ByteUtil.mhb(Body.bjvb());
	}

	public override Asn1Object GetIdentity()
	{
		ElementCollection collection = new ElementCollection();
		collection.xha(new SerializableBase[] { Version });
		collection.xgz(Body);
		return new DerSequence(collection);
	}
}
