/*
 * Holds an optional byte array for a keyed stream block. It writes the block as a four-byte
 * big-endian constant, then a big-endian length and the raw bytes, and GetAlignment reports the
 * matching byte count.
 */
using System.Runtime.CompilerServices;
using SelneNo;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
[TagAttribute]
internal sealed class BinaryDataItem : KeyedStreamBlock
{
	[JsonProperty]
	private byte[] data;

	[SpecialName]
	public override int GetSize()
	{
		return 1952740449;
	}

	public byte[] GetData()
	{
		return data;
	}

	public void SetData(byte[] value)
	{
		data = value;
	}

	[SpecialName]
	public override int GetAlignment()
	{
		// Example: with 10 data bytes this returns GetLength() + 14; null data adds only the four.
		int num = GetLength() + 4;
		if (GetData() != null)
		{
			num += GetData().Length;
		}
		return num;
	}

	protected override void WriteBody(StreamContainer stream)
	{
		stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(1952740449));
		if (GetData() != null)
		{
			stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(GetData().Length));
			stream.Write(GetData());
		}
		else
		{
			// Null data writes a zero length with no bytes after it, the same output as an empty
			// array.
			stream.Write(new byte[4]);
		}
	}
}
