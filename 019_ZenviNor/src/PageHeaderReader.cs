/*
 * Reads six 32-bit header fields into a new resource key. It then builds an image block from them
 * that starts 8 bytes before the current stream position. The block's payload becomes the key's
 * options, and the key replaces the caller's.
 */
using System.IO;

internal sealed class PageHeaderReader : FrameReader
{
	internal override bool TryReadFrame(ref FileCacheKey key, Stream stream)
	{
		long start = stream.Position - 8L;
		ResourceKey header = new ResourceKey(key);
		BinaryReader reader = new BinaryReader(stream);
		header.SetPrimaryId(reader.ReadUInt32());
		header.SetOwner((DibColorUsage)reader.ReadUInt32());
		header.SetOffsetX(reader.ReadUInt32());
		header.SetOffsetY(reader.ReadUInt32());
		header.SetStride(reader.ReadUInt32());
		header.SetFormat(reader.ReadUInt32());
		// The owner field is narrowed to 16 bits before it is cast to ParameterMode.
		DibImageBlock block = new DibImageBlock(start, header.GetRevision(), header.GetOffsetX(), header.GetOffsetY(), header.GetStride(), header.GetFormat(), (ParameterMode)(ushort)header.GetOwner());
		header.SetOptions(block.ReadPayload(reader));
		key = header;
		return true;
	}
}
