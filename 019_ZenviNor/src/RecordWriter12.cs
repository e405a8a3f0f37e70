/*
 * Writes the common header, then the BrushState's id, version and stride, then each PackedColor
 * entry through a new QuadRecordWriter. The key must be a BrushState, or the cast throws
 * InvalidCastException.
 */
using System.IO;

internal sealed class RecordWriter12 : BinaryPayloadWriter
{
	internal override bool WriteBody(FileCacheKey key, BinaryWriter writer)
	{
		BinaryPayloadWriter.WriteHeader(key, writer);
		BrushState state = (BrushState)(object)key;
		writer.Write(state.GetId());
		writer.Write(state.GetVersion());
		writer.Write(state.GetStride());
		if (state.GetEntries().Length > 0)
		{
			foreach (PackedColor value in state.GetEntries())
			{
				new QuadRecordWriter().WriteBinary(writer, value);
			}
		}
		return true;
	}
}
