/*
 * Reads the body of an EMF MaskBlt record into an EmfMaskBlt. The fixed fields are read in stream
 * order. The offset and size pairs for the source and mask bitmaps are then read and given to
 * WmfDibRecord, which reads each bitmap relative to the record start. The passed record is
 * replaced, and the method returns true.
 */
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Records;
using System.IO;

internal sealed class EmfMaskBltReader : EmfRecordHandler2
{
	public EmfMaskBltReader()
	{
	}

	public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, EmfPlusObjectState state)
	{
		// The record start is eight bytes before the current position, before the record type and
		// size fields that were already consumed. Both bitmap offsets are measured from this
		// start.
		long position = reader.BaseStream.Position - (long)8;
		// Object initializers run in textual order, so these reads follow the field layout of the
		// stream.
		EmfMaskBlt emfMaskBlt = new EmfMaskBlt(record)
		{
			Bounds = RectangleSerializer.ReadRectangle(reader),
			XDest = reader.ReadInt32(),
			YDest = reader.ReadInt32(),
			CxDest = reader.ReadInt32(),
			CyDest = reader.ReadInt32(),
			Rop4 = new EmfRop4(reader.ReadInt32()),
			XSrc = reader.ReadInt32(),
			YSrc = reader.ReadInt32(),
			XformSrc = MatrixSerializer.ReadMatrix(reader),
			Argb32BkColorSrc = RgbColorSerializer.ReadRgb(reader),
			UsageSrc = (EmfDibColors)reader.ReadInt32()
		};
		// These offsets and sizes are kept only as locals, for locating the source bitmap.
		int sourceHeaderOffset = reader.ReadInt32();
		int sourceHeaderSize = reader.ReadInt32();
		int sourceBitsOffset = reader.ReadInt32();
		int sourceBitsSize = reader.ReadInt32();
		emfMaskBlt.XMask = reader.ReadInt32();
		emfMaskBlt.YMask = reader.ReadInt32();
		emfMaskBlt.UsageMask = (EmfDibColors)reader.ReadInt32();
		int maskHeaderOffset = reader.ReadInt32();
		int maskHeaderSize = reader.ReadInt32();
		int maskBitsOffset = reader.ReadInt32();
		int maskBitsSize = reader.ReadInt32();
		// The cast carries the numeric value of UsageSrc unchanged into the WMF color-usage enum.
		WmfDibRecord sourceRecord = new WmfDibRecord(position, emfMaskBlt.Size, sourceHeaderOffset, sourceHeaderSize, sourceBitsOffset, sourceBitsSize, (SelneNo.FileFormats.Wmf.Consts.WmfColorUsageEnum)emfMaskBlt.UsageSrc);
		emfMaskBlt.SourceBitmap = sourceRecord.ReadBitmap(reader);
		// The mask bitmap uses the same record start and size as the source and differs only in
		// its offsets and color usage.
		WmfDibRecord maskRecord = new WmfDibRecord(position, emfMaskBlt.Size, maskHeaderOffset, maskHeaderSize, maskBitsOffset, maskBitsSize, (SelneNo.FileFormats.Wmf.Consts.WmfColorUsageEnum)emfMaskBlt.UsageMask);
		emfMaskBlt.MaskBitmap = maskRecord.ReadBitmap(reader);
		record = emfMaskBlt;
		return true;
	}
}
