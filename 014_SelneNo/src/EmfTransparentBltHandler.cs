/*
 * Reads and writes a transparent-blit record together with its source bitmap. Both methods walk
 * the same fixed field order, so a field added to one must be added to the other at the same
 * place. The bitmap header and bits are located through offset and size pairs that WmfDibRecord
 * resolves against the record's start.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Records;
using SelneNo.FileFormats.Wmf.Consts;

internal sealed class EmfTransparentBltHandler : EmfRecordHandler2
{
	public EmfTransparentBltHandler()
	{
	}
	public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, EmfPlusObjectState state)
	{
		// The stream is already past the 8-byte record type and size header, so stepping back
		// gives the record start that the bitmap offsets count from.
		long position = reader.BaseStream.Position - 8L;
		EmfTransparentBlt transparentBlt = new EmfTransparentBlt(record);
		transparentBlt.Bounds = RectangleSerializer.ReadRectangle(reader);
		transparentBlt.XDest = reader.ReadInt32();
		transparentBlt.YDest = reader.ReadInt32();
		transparentBlt.CxDest = reader.ReadInt32();
		transparentBlt.CyDest = reader.ReadInt32();
		transparentBlt.TransparentArgb32Color = RgbColorSerializer.ReadRgb(reader);
		transparentBlt.XSrc = reader.ReadInt32();
		transparentBlt.YSrc = reader.ReadInt32();
		transparentBlt.XformSrc = MatrixSerializer.ReadMatrix(reader);
		transparentBlt.SrcBkArgb32Color = RgbColorSerializer.ReadRgb(reader);
		transparentBlt.UsageSrc = (EmfDibColors)reader.ReadInt32();
		int bitmapInfoOffset = reader.ReadInt32();
		int bitmapInfoSize = reader.ReadInt32();
		int bitsOffset = reader.ReadInt32();
		int bitsSize = reader.ReadInt32();
		transparentBlt.CxSrc = reader.ReadInt32();
		transparentBlt.CySrc = reader.ReadInt32();
		WmfDibRecord dibRecord = new WmfDibRecord(position, transparentBlt.Size, bitmapInfoOffset, bitmapInfoSize, bitsOffset, bitsSize, (WmfColorUsageEnum)transparentBlt.UsageSrc);
		transparentBlt.SourceBitmap = dibRecord.ReadBitmap(reader);
		record = transparentBlt;
		return true;
	}
	public override void WriteRecord(EmfRecord record, BinaryWriter writer, RecordWriteContext context)
	{
		EmfTransparentBlt transparentBlt = record as EmfTransparentBlt;
		RectangleSerializer.WriteRectangle(writer, transparentBlt.Bounds);
		writer.Write(transparentBlt.XDest);
		writer.Write(transparentBlt.YDest);
		writer.Write(transparentBlt.CxDest);
		writer.Write(transparentBlt.CyDest);
		RgbColorSerializer.WriteRgb(writer, transparentBlt.TransparentArgb32Color);
		writer.Write(transparentBlt.XSrc);
		writer.Write(transparentBlt.YSrc);
		MatrixSerializer.WriteMatrix(writer, transparentBlt.XformSrc);
		RgbColorSerializer.WriteRgb(writer, transparentBlt.SrcBkArgb32Color);
		writer.Write((int)transparentBlt.UsageSrc);
		int bitmapInfoOffset;
		int bitmapInfoSize;
		int bitsOffset;
		int bitsSize;
		// The bitmap follows the six Int32 fields still to be written (24 bytes), so the layout
		// starts from the current position plus 24, plus a further 8 added here. The offsets and
		// sizes it returns are written next and then used to place the bitmap.
		WmfDibRecord.ComputeLayout((int)writer.BaseStream.Position + 24 + 8, transparentBlt.SourceBitmap, out bitmapInfoOffset, out bitmapInfoSize, out bitsOffset, out bitsSize);
		writer.Write(bitmapInfoOffset);
		writer.Write(bitmapInfoSize);
		writer.Write(bitsOffset);
		writer.Write(bitsSize);
		writer.Write(transparentBlt.CxSrc);
		writer.Write(transparentBlt.CySrc);
		WmfDibRecord.WriteBitmap(writer, transparentBlt.SourceBitmap, bitmapInfoOffset, bitsOffset);
	}
}
