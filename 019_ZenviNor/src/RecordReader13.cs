using System;
using System.IO;

internal sealed class RecordReader13
{
	public static RasterOptions2 ReadRecord(BinaryReader reader)
	{
		RasterOptions2 options = new RasterOptions2();
		long start = reader.BaseStream.Position;
		options.set_Width(reader.ReadInt32());
		options.set_Version(reader.ReadInt32());
		DualBuffer[] array = new DualBuffer[3];
		array[0] = ChunkReader4.cbxs(reader);
		array[1] = ChunkReader4.cbxs(reader);
		array[2] = ChunkReader4.cbxs(reader);
		options.set_Layers(array);
		// Width is the size of the whole record from its start; a record shorter than what was
		// read is rejected as malformed.
		long length = options.get_Width() - (reader.BaseStream.Position - start);
		if (length < 0L)
		{
			throw new InvalidDataException();
		}
		long remaining = Math.Max(0L, reader.BaseStream.Length - reader.BaseStream.Position);
		// Clamped to the bytes left, so a truncated stream yields a short Data array instead of
		// reading past the end.
		int num = (int)Math.Min(length, remaining);
		options.set_Data(reader.ReadBytes(num));
		return options;
	}
}
