/*
 * Serializers that each write one record type to a binary stream in a fixed field order, with
 * multi-byte values in BinaryWriter's little-endian layout.
 */
using System.IO;

internal sealed class SizeRecordWriter3 : ValueSerializer3
{
	internal override void Write2(PacketHeader3 header, Stream stream)
	{
		FloatPoint2 point = (FloatPoint2)header;
		BinaryWriter binaryWriter = new BinaryWriter(stream);
		// X and Y are narrowed to 32-bit floats, which gives 8 bytes per point.
		binaryWriter.Write((float)point.GetX());
		binaryWriter.Write((float)point.GetY());
	}
}

internal sealed class MatrixRecordWriter : BinaryPayloadWriter
{
	internal override bool WriteBody(FileCacheKey key, BinaryWriter writer)
	{
		BinaryPayloadWriter.WriteHeader(key, writer);
		UsfHolder holder = (UsfHolder)key;
		new BrushWriter2().WriteTo(writer, holder.GetUsf());
		return true;
	}
}

internal sealed class ColorRecordWriter : BinaryPayloadWriter
{
	internal override bool WriteBody(FileCacheKey key, BinaryWriter writer)
	{
		BinaryPayloadWriter.WriteHeader(key, writer);
		TextRecord10 record = (TextRecord10)key;
		// The lead record and trailer are written as 32-bit unsigned values, then the two lengths,
		// then the raw bytes with no length prefix of their own.
		writer.Write((uint)record.GetLeadRecord());
		writer.Write((uint)record.GetTrailer());
		writer.Write(record.GetTextLength());
		writer.Write(record.GetDataLength());
		writer.Write(record.GetRawBuffer());
		return true;
	}
}

internal sealed class ImageHeaderWriter : EntityWriter4
{
	internal override bool WriteContent(ShapeRecord5 shape, Stream stream)
	{
		ItemHolder2 holder = (ItemHolder2)shape;
		BinaryWriter binaryWriter = new BinaryWriter(stream);
		binaryWriter.Write((ushort)holder.GetItem());
		// The level follows the 2-byte item only when the flags exceed 4, so flags of 5 write it
		// and flags of 4 do not.
		if (holder.GetFlags() > 4u)
		{
			binaryWriter.Write(holder.GetLevel());
		}
		return true;
	}
}

internal sealed class ShortRecordWriter : SizedRecordWriter3
{
	protected override bool WriteRecord(RecordBase3 record, BinaryWriter writer)
	{
		ValueHolder11 holder = (ValueHolder11)record;
		writer.Write((ushort)holder.GetValue());
		return true;
	}
}
