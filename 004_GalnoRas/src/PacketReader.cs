/*
 * Reads one length-prefixed, tagged sub packet from a stream and wraps its body in a PackedRecord
 * when the tag is ImageAttribute, otherwise in a TaggedPacket; end of stream before the first byte
 * gives null.
 */
using System.IO;

internal sealed class PacketReader
{
	private readonly Stream stream;

	public PacketReader(Stream input)
	{
		stream = input;
	}

	public TaggedPacket ReadPacket()
	{
		int lengthByte = stream.ReadByte();
		if (lengthByte < 0)
		{
			return null;
		}
		int bodyLength = 0;
		// A first byte below 192 is the length itself, and 192 to 223 starts a two-byte length:
		// 200 then 10 gives (8 << 8) + 10 + 192 = 2250. A first byte of 255 is followed by a
		// four-byte big-endian length, and 224 to 254 leave the length at 0.
		if (lengthByte < 192)
		{
			bodyLength = lengthByte;
		}
		else if (lengthByte <= 223)
		{
			bodyLength = ((lengthByte - 192 << 8) + stream.ReadByte() + 192);
		}
		else if (lengthByte == 255)
		{
			bodyLength = ((stream.ReadByte() << 24) | (stream.ReadByte() << 16) | (stream.ReadByte() << 8)) | stream.ReadByte();
		}
		int tag = stream.ReadByte();
		if (tag < 0)
		{
			throw new EndOfStreamException("unexpected EOF reading user attribute sub packet");
		}
		// The length counts the tag byte, so the body read below is bodyLength - 1 bytes and a
		// length of 0 is rejected.
		if (bodyLength < 1)
		{
			throw new IOException("invalid user attribute sub packet length");
		}
		// On a seekable stream, a body longer than the bytes left fails before any buffer is
		// allocated.
		if (stream.CanSeek && bodyLength - 1 > stream.Length - stream.Position)
		{
			throw new EndOfStreamException();
		}
		byte[] data = new byte[bodyLength - 1];
		if (StreamUtility.ReadFully(stream, data) < data.Length)
		{
			throw new EndOfStreamException();
		}
		PacketKind kind = (PacketKind)tag;
		switch (kind)
		{
		case PacketKind.ImageAttribute:
			return new PackedRecord(data);
		default:
			return new TaggedPacket(kind, data);
		}
	}
}
