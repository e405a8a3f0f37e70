/*
 * Writes a bitmap data record, taking the data either from the bitmap given at construction or
 * from the record itself, then checks that exactly the expected number of bytes went out. The
 * payload goes to a pixel writer or a compressed writer, chosen by the data type.
 */
using System.IO;

internal sealed class BitmapDataWriter : RecordWriterBase2
{
	private readonly YUE bitmap;

	private readonly int size;

	private readonly int extra;

	internal BitmapDataWriter(YUE bitmap, int size, int extra)
	{
		this.bitmap = bitmap;
		this.size = size;
		this.extra = extra;
	}

	internal override void WriteRecord(Record3 record, BinaryWriter writer)
	{
		YUE data;
		int expectedSize;
		if (bitmap == null)
		{
			data = (YUE)(object)record;
			writer.Write(data.c());
			writer.Write(data.koo());
			writer.Write(data.v());
			writer.Write((uint)data.kop());
			writer.Write((uint)data.koq());
			// The header fields just written count as 20 bytes of size, so the payload must fill
			// the rest; for example, size 120 leaves 100.
			expectedSize = size - 20;
		}
		else
		{
			data = bitmap;
			bitmap.d();
			expectedSize = size;
		}
		uUE content = data.d();
		BitmapDataType type = data.koq();
		var start = writer.BaseStream.Position;
		if (type == BitmapDataType.BitmapDataTypePixel)
		{
			new uUY(data).WriteRecord(content, writer);
		}
		else
		{
			if (type != BitmapDataType.BitmapDataTypeCompressed)
			{
				throw new InvalidInputException(ResourceCache.Lookup(596890640) + data.koq().ToString());
			}
			new yUY().WriteRecord(content, writer);
		}
		// Compares the bytes the payload actually wrote with the expected count, and throws on any
		// mismatch.
		if (start + expectedSize != writer.BaseStream.Position)
		{
			throw new InvalidInputException(ResourceCache.Lookup(596885573));
		}
	}
}
