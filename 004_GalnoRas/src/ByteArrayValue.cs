/*
 * Reads raw bytes as an integer: up to 8 bytes decode to a long, while longer data is printed as
 * hex and is rejected by AsLong.
 */
using System;

internal sealed class ByteArrayValue : FormattableBase<byte[]>
{
	public long AsLong()
	{
		if (GetData().Length > 8)
		{
			throw new ArgumentException("Expected data array of not more than 8");
		}

		return Base128Decoder.ToInt64(GetData());
	}

	public override string ToString2()
	{
		return GetData().Length > 8 ? Base128Decoder.ToHex(GetData()) : Base128Decoder.ToInt64(GetData()).ToString();
	}
}
