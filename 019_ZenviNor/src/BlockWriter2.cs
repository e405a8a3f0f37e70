/*
 * Writes a ResourceKey's header and six fields, then a BlockEntry built from those values and the
 * header's start position.
 */
using System.IO;

internal sealed class BlockWriter2 : BinaryPayloadWriter
{
	internal override bool WriteBody(FileCacheKey a, BinaryWriter writer)
	{
		// The position is taken before the header so the BlockEntry points at where this block
		// begins.
		long position = writer.BaseStream.Position;
		BinaryPayloadWriter.WriteHeader(a, writer);
		ResourceKey key = (ResourceKey)a;
		writer.Write(key.GetPrimaryId());
		writer.Write((uint)key.GetOwner());
		writer.Write(key.GetOffsetX());
		writer.Write(key.GetOffsetY());
		writer.Write(key.GetStride());
		writer.Write(key.GetFormat());
		BlockEntry entry = new BlockEntry(position, key.GetRevision(), key.GetOffsetX(), key.GetOffsetY(), key.GetStride(), key.GetFormat(), (ParameterMode)(uint)key.GetOwner());
		entry.WriteEntry(writer, a);
		return true;
	}
}
