/*
 * Writes a layout record in a fixed order: the header, the owner brush, the layout as a uint, the
 * scale, the rotation, then the packed item.
 */
using System.IO;

internal sealed class MetadataWriter3 : BinaryPayloadWriter
{
	internal override bool WriteBody(FileCacheKey key, BinaryWriter writer)
	{
		// Taken before the header, so PackedDataWriter gets the record's start offset.
		long position = writer.BaseStream.Position;
		WriteHeader(key, writer);
		LayoutStateWithItem state = (LayoutStateWithItem)key;
		new BrushWriter2().WriteTo(writer, state.GetOwner());
		writer.Write((uint)state.GetLayout());
		writer.Write(state.GetScale());
		writer.Write(state.GetRotation());
		new PackedDataWriter(position, false).WriteBinary(writer, state.GetItem());
		return true;
	}
}
