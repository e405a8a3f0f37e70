/*
 * Header with a four-character name and three 32-bit fields, read big-endian from a stream and
 * written back with WriteInt32. A static checksum sums a byte range as big-endian 32-bit words.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class TaggedRecord
{
	private string name;

	internal int version;

	private int count;

	internal int flags;

	private object payload;

	public TaggedRecord(BinaryStreamReader reader)
	{
		SetName(new string(reader.ReadAsciiChars(4)));
		version = reader.ReadBigEndianInt32();
		SetCount(reader.ReadBigEndianInt32());
		flags = reader.ReadBigEndianInt32();
	}

	public string GetName()
	{
		return name;
	}

	public void SetName(string value)
	{
		name = value;
	}

	public int GetCount()
	{
		return count;
	}

	public void SetCount(int value)
	{
		count = value;
	}

	internal object GetPayload()
	{
		return payload;
	}

	internal void SetPayload(object value)
	{
		payload = value;
	}

	internal void Write(CadBinaryWriter2 writer)
	{
		// Writes one byte per name character, keeping only the low 8 bits of each character.
		for (int i = 0; i < GetName().Length; i++)
		{
			writer.WriteByte((byte)GetName()[i]);
		}
		writer.WriteInt32(version);
		writer.WriteInt32(GetCount());
		writer.WriteInt32(flags);
	}

	internal static int ComputeChecksum(byte[] data, int start, int length)
	{
		int sum = 0;
		int position = start;
		int wordCount = length / 4;
		int first;
		int second;
		int third;
		for (int i = 0; i < wordCount; i++)
		{
			first = data[position++];
			second = data[position++];
			third = data[position++];
			int word = data[position++] | (third << 8) | (second << 16) | (first << 24);
			// In an unchecked context the sum wraps on overflow.
			sum += word;
		}
		// Up to three trailing bytes form one last word padded with zeros on the right, so the
		// bytes 00 00 01 02 03 sum to 0x102 plus 0x03000000.
		first = (position >= start + length) ? 0 : data[position++];
		second = (position >= start + length) ? 0 : data[position++];
		third = (position >= start + length) ? 0 : data[position];
		int tail = 0 | (third << 8) | (second << 16) | (first << 24);
		sum += tail;
		return sum;
	}
}
