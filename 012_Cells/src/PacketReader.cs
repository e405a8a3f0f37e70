/*
 * Reads one length-prefixed, tagged packet from a stream and returns null at end of stream. A
 * first byte below 192 is the length itself, and 192 to 223 takes one more byte (193 then 10 gives
 * 256 + 10 + 192 = 458). A 255 takes four big-endian bytes and marks the packet long, while 224 to
 * 254 throws. The length includes the tag byte, so the payload is length - 1 bytes.
 */
using System.IO;

internal sealed class PacketReader
{
	private readonly Stream input;

	public PacketReader(Stream input)
	{
		this.input = input;
	}

	public Packet2 ReadElement()
	{
		int first = input.ReadByte();
		if (first < 0)
		{
			return null;
		}
		int length = 0;
		bool isLong = false;
		if (first < 192)
		{
			length = first;
		}
		else if (first <= 223)
		{
			length = (first - 192 << 8) + input.ReadByte() + 192;
		}
		else
		{
			if (first != 255)
			{
				throw new IOException(StringPool.Lookup(-188286930));
			}
			length = (input.ReadByte() << 24) | (input.ReadByte() << 16) | (input.ReadByte() << 8) | input.ReadByte();
			isLong = true;
		}
		if (length < 1)
		{
			throw new IOException();
		}
		int tag = input.ReadByte();
		if (tag < 0)
		{
			throw new EndOfStreamException(StringPool.Lookup(-188286750));
		}
		if (input.CanSeek && length - 1 > input.Length - input.Position)
		{
			throw new EndOfStreamException();
		}
		byte[] array = new byte[length - 1];
		if (StreamHelpers.ReadInto(input, array) < array.Length)
		{
			throw new EndOfStreamException();
		}
		AlphaMode mode = (AlphaMode)tag;
		if (mode == AlphaMode.Resource)
		{
			return new ResourcePacket(isLong, array);
		}
		return new Packet2(mode, isLong, array);
	}
}
