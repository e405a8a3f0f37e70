/*
 * Holds the big-endian two's-complement bytes of an ASN.1 INTEGER, written with tag 2. It can be
 * built from an int, a long, a BigNumber2 or raw bytes, and read back as a BigNumber2, int or
 * long. For raw bytes, start skips redundant leading sign bytes, so the size checks in IntValue,
 * IntValueExact and LongValue count only significant bytes. Hashing and equality compare the whole
 * stored array, including any skipped bytes.
 */
using System;
#pragma warning disable CS0626

internal class Header : Asn1Object
{
	private readonly byte[] bytes;

	private readonly int start;

	public Header(int value)
	{
		bytes = BigNumber2.anvy((long)value).anwe();
		start = 0;
	}

	public Header(long value)
	{
		bytes = BigNumber2.anvy(value).anwe();
		start = 0;
	}

	public Header(BigNumber2 value)
	{
		if (value == null)
		{
			throw new ArgumentNullException(StringPool.Lookup(-188342218));
		}
		bytes = value.anwe();
		start = 0;
	}

	/// <summary>
	/// Rejects empty input and, while IsStrictMode() is false, input with a redundant leading sign
	/// byte. When clone is false the caller's array itself is kept.
	/// </summary>
	internal Header(byte[] bytes, bool clone)
	{
		if (IsMinimalEncoding(bytes))
		{
			throw new ArgumentException(StringPool.Lookup(-188342213), StringPool.Lookup(-188342253));
		}
		this.bytes = (clone ? ByteUtil.mhb(bytes) : bytes);
		start = CountLeadingSignBytes(bytes);
	}

	internal static bool IsStrictMode()
	{
		string text = StreamUtil.GetEnvironmentValue(StringPool.Lookup(-188342044));
		return text != null && StreamUtil.EqualsIgnoreCase(StringPool.Lookup(-187809282), text);
	}

	public static Header GetInstance(object obj)
	{
		if (obj == null || obj is Header)
		{
			return (Header)obj;
		}
		string message = StringPool.Lookup(-188223267) + StreamUtil.GetTypeName(obj);
		throw new ArgumentException(message);
	}

	public static Header GetInstanceFrom(Source source, bool isExplicit)
	{
		if (source == null)
		{
			throw new ArgumentNullException(StringPool.Lookup(-188342059));
		}
		Asn1Object inner = source.GetInner();
		if (isExplicit || inner is Header)
		{
			return GetInstance((object)inner);
		}
		return new Header(BlobValue.FromObject((object)inner).bjvb());
	}

	public BigNumber2 ToPositiveBigInteger()
	{
		BigNumber2 result = new BigNumber2(1, bytes);
		return result;
	}

	public BigNumber2 ToBigInteger()
	{
		BigNumber2 result = new BigNumber2(bytes);
		return result;
	}

	public bool ValueEquals(BigNumber2 value)
	{
		if (value != null)
		{
			if (ExtractInt(bytes, start, -1) == value.anwg())
			{
				return ToBigInteger().Equals((object)value);
			}
		}
		return false;
	}

	public int IntValueExact()
	{
		// Rejects more than four significant bytes, or exactly four with the top bit set. The
		// value is read with mask 255, so its first byte is not sign-extended.
		if (bytes.Length - start > 4 || (bytes.Length - start == 4 && (bytes[start] & 0x80u) != 0))
		{
			throw new ArithmeticException(StringPool.Lookup(-188342050));
		}
		return ExtractInt(bytes, start, 255);
	}

	public int IntValue()
	{
		if (bytes.Length - start > 4)
		{
			throw new ArithmeticException(StringPool.Lookup(-188342132));
		}
		int result = ExtractInt(bytes, start, -1);
		return result;
	}

	public long LongValue()
	{
		if (bytes.Length - start > 8)
		{
			throw new ArithmeticException(StringPool.Lookup(-188341397));
		}
		long result = ExtractLong(bytes, start, -1);
		return result;
	}

	internal override void Encode(TaggedWriter writer)
	{
		writer.WriteTaggedBytes(2, bytes);
	}

	protected override int CalculateHashCode()
	{
		int result = ByteUtil.mha(bytes);
		return result;
	}

	protected override bool IsEqual(Asn1Object other)
	{
		Header header = other as Header;
		if (header == null)
		{
			return false;
		}
		return ByteUtil.mha(bytes, header.bytes);
	}

	public override string ToString()
	{
		string result = ToBigInteger().ToString();
		return result;
	}

	/// <summary>
	/// Reads at most the last four bytes, never starting before start. The first byte is
	/// sign-extended through sbyte and then masked. For {0xFF, 0x80}, mask -1 gives (-1 &lt;&lt; 8)
	/// | 0x80 = -128, while mask 255 gives 0xFF80 = 65408.
	/// </summary>
	internal static int ExtractInt(byte[] bytes, int start, int signMask)
	{
		int length = bytes.Length;
		int index = Math.Max(start, length - 4);
		int value = (sbyte)bytes[index] & signMask;
		while (++index < length)
		{
			value = (value << 8) | bytes[index];
		}
		return value;
	}

	internal static long ExtractLong(byte[] bytes, int start, int signMask)
	{
		int length = bytes.Length;
		int index = Math.Max(start, length - 8);
		long value = (sbyte)bytes[index] & signMask;
		while (++index < length)
		{
			value = (value << 8) | bytes[index];
		}
		return value;
	}

	/// <summary>
	/// Returns true when the bytes are to be rejected: always for empty input, never for one byte.
	/// </summary>
	internal static bool IsMinimalEncoding(byte[] bytes)
	{
		switch (bytes.Length)
		{
		case 0:
			return true;
		case 1:
			return false;
		default:
			// The first byte is redundant when it equals the sign of the next byte, as 0x00 before
			// 0x7F or 0xFF before 0x80 is.
			if ((sbyte)bytes[0] == (sbyte)bytes[1] >> 7)
			{
				return !IsStrictMode();
			}
			return false;
		}
	}

	/// <summary>
	/// Stops before the last byte, so at least one byte remains. For {0x00, 0x00, 0x7F} the count
	/// is 2, and for {0x00, 0x80} it is 0.
	/// </summary>
	internal static int CountLeadingSignBytes(byte[] bytes)
	{
		int count = 0;
		int last = bytes.Length - 1;
		while (count < last && (sbyte)bytes[count] == (sbyte)bytes[count + 1] >> 7)
		{
			count++;
		}
		return count;
	}
}
