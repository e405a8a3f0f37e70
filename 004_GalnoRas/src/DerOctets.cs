using System;

/// <summary>
/// Equality and hashing go by byte content, so two instances built from the same value compare
/// equal.
/// </summary>
internal class DerOctets : PdfObject
{
	private readonly byte[] bytes;

	public DerOctets(int a)
	{
		bytes = BigNumber.ValueOf((long)a).ToByteArray();
	}

	public DerOctets(BigNumber a)
	{
		bytes = a.ToByteArray();
	}

	public DerOctets(byte[] a)
	{
		bytes = a;
	}

	public static DerOctets GetInstance(object a)
	{
		// A null argument comes back as null instead of throwing.
		if (a == null || a is DerOctets)
		{
			return (DerOctets)a;
		}
		throw new ArgumentException("illegal object in GetInstance: " + a.GetType().Name);
	}

	public static DerOctets GetInstance(Asn1TaggedObject a, bool b)
	{
		PdfObject baseObject = a.GetBaseObject();
		// With explicit tagging, or when the inner object already is a DerOctets, it is returned
		// as is; otherwise the inner object's encoding is wrapped in a new instance.
		if (b || baseObject is DerOctets)
		{
			return GetInstance(baseObject);
		}
		return new DerOctets(((DerOctets2)baseObject).GetEncoded());
	}

	public BigNumber GetOctets()
	{
		return new BigNumber(bytes);
	}

	internal override void WriteTo(Asn1OutputStream a)
	{
		a.WriteEncoded(10, bytes);
	}

	protected override bool IsEqualTo(PdfObject a)
	{
		DerOctets other = a as DerOctets;
		if (other == null)
		{
			return false;
		}
		return ArrayUtilities.ByteArraysEqual(bytes, other.bytes);
	}

	protected override int ComputeHashCode()
	{
		return ArrayUtilities.ComputeHash(bytes);
	}
}
