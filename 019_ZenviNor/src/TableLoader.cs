/*
 * Replaces the key with a BrushState read from the stream: three UInt32 values for id, version and
 * stride, then stride PackedColor entries read with RecordReader17.
 */
using System.Collections.Generic;
using System.IO;

internal sealed class TableLoader : FrameReader
{
	internal override bool TryReadFrame(ref FileCacheKey key, Stream stream)
	{
		BrushState state = new BrushState(key);
		BinaryReader binaryReader = new BinaryReader(stream);
		state.SetId(binaryReader.ReadUInt32());
		state.SetVersion(binaryReader.ReadUInt32());
		state.SetStride(binaryReader.ReadUInt32());
		uint stride = state.GetStride();
		List<PackedColor> entries = new List<PackedColor>();
		// Stride is the entry count, so 0 gives an empty array and 3 reads three entries.
		for (uint i = 0; i < stride; i++)
		{
			entries.Add((PackedColor)new RecordReader17().ReadEntry(binaryReader));
		}
		PackedColor[] array = entries.ToArray();
		state.SetEntries(array);
		key = state;
		return true;
	}
}
