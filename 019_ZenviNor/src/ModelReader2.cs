/*
 * Reads a brush entity, a pen entity and a 32-bit image value, in that stream order, into a
 * BrushStyleRecord built from the key, which then replaces the key.
 */
using System.IO;

internal sealed class ModelReader2 : FrameReader
{
	internal override bool TryReadFrame(ref FileCacheKey key, Stream stream)
	{
		BinaryReader binaryReader = new BinaryReader(stream);
		BrushStyleRecord record = new BrushStyleRecord(key);
		record.SetBrush((IntegerPoint)new IntPairReader3().ReadEntity(binaryReader));
		record.SetPen((PackedColor5)new RecordReader4().ReadEntity(binaryReader));
		record.SetImage((ImageData2)binaryReader.ReadUInt32());
		key = record;
		return true;
	}
}
