/*
 * Reads a named record: a null-terminated name, then raw payload bytes whose count is the declared
 * length less the header.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
internal sealed class NamedDataBlock : FlaggedRecord
{
	public string Name;

	public byte[] Data;

	public NamedDataBlock(BitStreamReader reader, ulong length) : base(reader, BoxType.auxC, length)
	{
		Name = reader.ReadNullTerminatedString();
		// For example, length 20 with name "ab" gives a header of 14, which leaves 6 payload
		// bytes.
		ulong headerLength = (ulong)Name.Length + 12uL;
		if (length < headerLength || length - headerLength > int.MaxValue)
		{
			throw new InvalidDataException();
		}
		int dataLength = (int)(length - headerLength);
		MemoryStream buffer = new MemoryStream(Math.Min(dataLength, 4096));
		for (int i = 0; i < dataLength; i++)
		{
			buffer.WriteByte((byte)reader.ReadBits(8));
		}
		Data = buffer.ToArray();
	}

	public string Describe8()
	{
		return $"{BoxType}{StringDecoder.DecodeString(312671583)}{Name}";
	}
}
