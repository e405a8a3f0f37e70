using System;

internal sealed class OctetString : NamedItem2
{
	private readonly byte[] contents;

	public OctetString(byte[] values)
	{
		this.contents = ByteUtil.mhb(values);
	}

	/// <summary>
	/// Gets an OctetString from an OctetString or from its encoded bytes.
	/// </summary>
	/// <param name="value">An OctetString, its encoded bytes or null.</param>
	public static OctetString FromObject(object value)
	{
		OctetString casm = null;
		// A null input comes back as null rather than throwing.
		if (value == null || value is OctetString)
		{
			return (OctetString)value;
		}
		if (value is byte[])
		{
			try
			{
				// Byte input is parsed as an encoded object; a parse failure, or a result that is
				// not an OctetString, becomes an ArgumentException that holds the original
				// exception text.
				casm = (OctetString)Asn1Object.ageq((byte[])value);
				return casm;
			}
			catch(System.Exception e)
			{
				throw new ArgumentException(StringPool.Lookup(-188339195) + e.ToString(), StringPool.Lookup(-188341703));
			}
		}
		throw new ArgumentException(StringPool.Lookup(-188223267) + StreamUtil.GetTypeName(value), StringPool.Lookup(-188341758));
	}

	/// <summary>
	/// Gets an OctetString from the inner object of the source.
	/// </summary>
	public static OctetString FromCarrier(Source source, bool isExplicit)
	{
		Asn1Object o = source.GetInner();
		// With implicit tagging the inner object is a raw blob whose bytes become the contents;
		// with explicit tagging, or when it is already an OctetString, it goes through FromObject.
		return (isExplicit || o is OctetString) ? FromObject(o) : new OctetString(((BlobValue)o).bjvb());
	}

	/// <summary>
	/// The contents as encoded text.
	/// </summary>
	public override string GetValue()
	{
		return Base64Codec.aeep(this.contents);
	}

	public byte[] GetBytes()
	{
		// Hands out the result of mhb on the contents, the same call the constructor uses to take
		// in its input.
		return ByteUtil.mhb(this.contents);
	}

	/// <summary>
	/// Writes the contents to the writer.
	/// </summary>
	/// <param name="writer"></param>
	internal override void WriteTo(TaggedWriter writer)
	{
		writer.WriteTaggedBytes(21, this.contents);
	}

	/// <summary>
	/// The hash code of the contents.
	/// </summary>
	protected override int ComputeHashCode()
	{
		return ByteUtil.mha(this.contents);
	}

	protected override bool IsEqualTo(Asn1Object other)
	{
		OctetString casm = other as OctetString;
		if (casm == null)
			return false;
		// Equality compares the byte contents, so it agrees with ComputeHashCode, which hashes the
		// same bytes.
		return ByteUtil.mha(this.contents, casm.contents);
	}
}
