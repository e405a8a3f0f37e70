/*
 * Serialises a ValueKey2 record in a fixed order: the shared header, its brush header, the X and Y
 * offsets, an unsigned 32-bit index array, then its entries.
 */
using System.IO;

internal sealed class ExtendedRecordWriter4 : BinaryPayloadWriter
{
	internal override bool WriteBody(FileCacheKey value, BinaryWriter writer)
	{
		BinaryPayloadWriter.WriteHeader(value, writer);
		ValueKey2 key = (ValueKey2)value;
		new BrushWriter2().WriteTo(writer, key.GetHeader());
		writer.Write(key.GetOffsetX());
		writer.Write(key.GetOffsetY());
		BinaryArrayHelper.WriteUInt32Array(writer, key.GetIndices());
		ArrayWriters.WriteJsiArray(writer, key.GetEntries());
		return true;
	}
}
