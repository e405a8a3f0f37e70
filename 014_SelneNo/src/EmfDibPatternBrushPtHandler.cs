/*
 * Reads and writes the body of an EMF create-DIB-pattern-brush record. Reading takes the brush
 * index and color usage, then passes the four bitmap offset and size fields, with the record start
 * and size, to WmfDibRecord to load the bitmap. Writing emits the same fields in that order,
 * taking offsets and sizes from WmfDibRecord.ComputeLayout before writing the bitmap.
 */
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Records;
using SelneNo.FileFormats.Wmf.Consts;
using System;
using System.IO;

internal sealed class EmfDibPatternBrushPtHandler : EmfRecordHandler2
{
	public override bool ReadRecordContent(ref EmfRecord record, BinaryReader reader, EmfPlusObjectState dataProvider)
	{
		// Steps back over the two 32-bit header values already read, since the bitmap offsets
		// count from the record start.
		long RecordStartPos = (reader.BaseStream.Position - 2 * 4);

		EmfCreateDibPatternBrushPt particularRecord = new EmfCreateDibPatternBrushPt(record);

		particularRecord.IhBrush = reader.ReadInt32();
		particularRecord.Usage = (EmfDibColors)reader.ReadInt32();

		// bitmap buffer
		int offBmi = reader.ReadInt32();
		int cbBmi = reader.ReadInt32();
		int offBits = reader.ReadInt32();
		int cbBits = reader.ReadInt32();
		var loader = new WmfDibRecord(RecordStartPos, particularRecord.Size, offBmi, cbBmi, offBits, cbBits,
			(WmfColorUsageEnum)particularRecord.Usage);
		particularRecord.BitmapBuffer = loader.ReadBitmap(reader);
		record = particularRecord;
		return true;
	}

	public override void WriteRecordContent(EmfRecord record, BinaryWriter writer, RecordWriteContext context)
	{
		EmfCreateDibPatternBrushPt recordData = record as EmfCreateDibPatternBrushPt;
		writer.Write(recordData.IhBrush);
		writer.Write((Int32)recordData.Usage);
		int bitmapInfoSize;
		WmfDibRecord.ComputeLayout(8 + (int)writer.BaseStream.Position + 16, recordData.BitmapBuffer, out bitmapInfoSize, out int bitmapSize, out int bitmapOffset, out int bitCount);
		// offBmi
		writer.Write(bitmapInfoSize);
		// cbBmi
		writer.Write(bitmapSize);
		// offBits
		writer.Write(bitmapOffset);
		// cbBits
		writer.Write(bitCount);
		WmfDibRecord.WriteBitmap(writer, recordData.BitmapBuffer, bitmapInfoSize, bitmapOffset);
	}
}
