/*
 * Holds an immutable byte sequence of 1 to 255 bytes, made from a byte array or from UTF-8 text,
 * or read from a stream. Every path goes through the private constructor, so the length rule holds
 * for every instance. Values can be turned back into bytes or text, written to or read from a
 * stream through ArrayHelper.CopyPrefixed, and compared by content.
 */
using System;
using System.IO;


#pragma warning disable 1591

internal sealed class ByteSequence3
{
	private readonly byte[] bytes;

	/// <summary>
	/// Rejects null, and any array shorter than 1 or longer than 255 bytes; an empty string passed
	/// to FromText therefore throws ArgumentException.
	/// </summary>
	private ByteSequence3(byte[] value)
	{
		if (value == null)
		{
			throw new ArgumentNullException(StringTable2.Lookup(-2077825049));
		}

		if (value.Length < 1 || value.Length > 255)
		{
			throw new ArgumentException(StringTable2.Lookup(-2077825508), StringTable2.Lookup(-2077825481));
		}

		this.bytes = value;
	}

	/// <summary>
	/// The tags are built while the type initializes, so any tag text that encodes to 0 or more
	/// than 255 UTF-8 bytes makes the first use of the type fail with a
	/// TypeInitializationException.
	/// </summary>
	public static readonly ByteSequence3 Tag01 = FromText(StringTable2.Lookup(-2077825492));
	public static readonly ByteSequence3 Tag02 = FromText(StringTable2.Lookup(-2077825443));
	public static readonly ByteSequence3 Tag03 = FromText(StringTable2.Lookup(-2077825464));
	public static readonly ByteSequence3 Tag04 = FromText(StringTable2.Lookup(-2077825413));
	public static readonly ByteSequence3 Tag05 = FromText(StringTable2.Lookup(-2077825418));
	public static readonly ByteSequence3 Tag06 = FromText(StringTable2.Lookup(-2077825434));
	public static readonly ByteSequence3 Tag07 = FromText(StringTable2.Lookup(-2076431301));
	public static readonly ByteSequence3 Tag08 = FromText(StringTable2.Lookup(-2077825395));
	public static readonly ByteSequence3 Tag09 = FromText(StringTable2.Lookup(-2077825349));
	public static readonly ByteSequence3 Tag10 = FromText(StringTable2.Lookup(-2077825354));
	public static readonly ByteSequence3 Tag11 = FromText(StringTable2.Lookup(-2076667063));
	public static readonly ByteSequence3 Tag12 = FromText(StringTable2.Lookup(-2077825369));
	public static readonly ByteSequence3 Tag13 = FromText(StringTable2.Lookup(-2077825316));
	public static readonly ByteSequence3 Tag14 = FromText(StringTable2.Lookup(-2077825335));
	public static readonly ByteSequence3 Tag15 = FromText(StringTable2.Lookup(-2077825281));
	public static readonly ByteSequence3 Tag16 = FromText(StringTable2.Lookup(-2077825292));
	public static readonly ByteSequence3 Tag17 = FromText(StringTable2.Lookup(-2077845222));
	public static readonly ByteSequence3 Tag18 = FromText(StringTable2.Lookup(-2077845240));
	public static readonly ByteSequence3 Tag19 = FromText(StringTable2.Lookup(-2077845185));
	public static readonly ByteSequence3 Tag20 = FromText(StringTable2.Lookup(-2076894723));
	public static readonly ByteSequence3 Tag21 = FromText(StringTable2.Lookup(-2077845196));
	public static readonly ByteSequence3 Tag22 = FromText(StringTable2.Lookup(-2077845210));
	public static readonly ByteSequence3 Tag23 = FromText(StringTable2.Lookup(-2076431310));
	public static readonly ByteSequence3 Tag24 = FromText(StringTable2.Lookup(-2077845167));
	public static readonly ByteSequence3 Tag25 = FromText(StringTable2.Lookup(-2077845169));
	public static readonly ByteSequence3 Tag26 = FromText(StringTable2.Lookup(-2077845179));
	public static readonly ByteSequence3 Tag27 = FromText(StringTable2.Lookup(-2077845134));
	public static readonly ByteSequence3 Tag28 = FromText(StringTable2.Lookup(-2077845137));

	/// <summary>
	/// The incoming array goes through ByteArrayHelper.Copy before the length check, and the
	/// instance keeps that result.
	/// </summary>
	public static ByteSequence3 FromBytes(byte[] value)
	{
		return new ByteSequence3(ByteArrayHelper.Copy(value));
	}

	public static ByteSequence3 FromText(string value)
	{
		return new ByteSequence3(TextConverter.StringToUtf8Bytes(value));
	}

	/// <summary>
	/// ToBytes returns the result of ByteArrayHelper.Copy, not the stored field.
	/// </summary>
	public byte[] ToBytes()
	{
		return ByteArrayHelper.Copy(this.bytes);
	}

	public string ToText()
	{
		return TextConverter.Utf8BytesToString(this.bytes);
	}

	public void WriteTo(System.IO.Stream stream)
	{
		ArrayHelper.CopyPrefixed(this.bytes, stream);
	}

	/// <summary>
	/// The result of CopyPrefixed with argument 1 still goes through the constructor, so a read
	/// that yields 0 or more than 255 bytes throws ArgumentException.
	/// </summary>
	public static ByteSequence3 ReadFrom(System.IO.Stream stream)
	{
		return new ByteSequence3(ArrayHelper.CopyPrefixed(stream, 1));
	}

	
	/// <summary>
	/// Equality depends only on content: another ByteSequence3 with the same bytes is equal, while
	/// null or any other type gives false because of the is check.
	/// </summary>
	public override System.Boolean Equals(System.Object obj)
	{
		return obj is ByteSequence3 && ByteArrayHelper.Compare(this.bytes, ((ByteSequence3)obj).bytes);
	}

	
	/// <summary>
	/// The hash comes from the one-argument Compare overload over the stored bytes, so it stays
	/// consistent with the content-based Equals.
	/// </summary>
	public override System.Int32 GetHashCode()
	{
		return ByteArrayHelper.Compare(this.bytes);
	}
}

#pragma warning restore 1591
