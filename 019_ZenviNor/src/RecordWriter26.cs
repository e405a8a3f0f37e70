/*
 * Serializes a cache key that must be a BrushStyleRecord, since any other key type fails the cast.
 * After the common header it writes the brush, the pen and the image as a uint, in an order that a
 * reader has to follow.
 */
using System.IO;

internal sealed class RecordWriter26 : BinaryPayloadWriter
{
	internal override bool WriteBody(FileCacheKey key, BinaryWriter writer)
	{
		WriteHeader(key, writer);
		var record = (BrushStyleRecord)(object)key;
		new PairSerializer4().WriteTo(writer, record.GetBrush());
		new QuadWriter().WriteTo(writer, record.GetPen());
		writer.Write((uint)record.GetImage());
		return true;
	}
}
