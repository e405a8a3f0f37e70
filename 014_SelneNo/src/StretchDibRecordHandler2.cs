/*
 * Reads and writes the fields of a WMF StretchDIB record on a WmfStretchDib object, then hands the
 * bitmap to WmfDibSerializer. Both methods throw ArgumentException when given an object of another
 * type.
 */
using System;
using SelneNo.FileFormats.Wmf.Consts;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class StretchDibRecordHandler2 : WmfRecordHandler
{
	public StretchDibRecordHandler2()
	{
	}

	public override void ProcessRecord(WmfObject wmfObject, BinaryStreamReader reader, WmfRecord record)
	{
		// The result of the as-cast is used only after the type test, so it is non-null past the
		// throw.
		WmfStretchDib wmfStretchDib = wmfObject as WmfStretchDib;
		if (!(wmfObject is WmfStretchDib))
		{
			throw new ArgumentException(GetType().Name + StringTable.GetString(1522765660) + wmfObject.GetType().Name);
		}
		// Field order follows the record layout: a 32-bit raster operation, a 16-bit colour usage,
		// then eight 16-bit values. Source comes before destination, in the order height, width,
		// y, x within each.
		wmfStretchDib.RasterOperation = (WmfTernaryRasterOperation)reader.ReadInt32();
		wmfStretchDib.ColorUsage = (WmfColorUsageEnum)reader.ReadUInt16();
		wmfStretchDib.SrcHeight = reader.ReadInt16();
		wmfStretchDib.SrcWidth = reader.ReadInt16();
		wmfStretchDib.YSrc = reader.ReadInt16();
		wmfStretchDib.XSrc = reader.ReadInt16();
		wmfStretchDib.DestHeight = reader.ReadInt16();
		wmfStretchDib.DestWidth = reader.ReadInt16();
		wmfStretchDib.YDest = reader.ReadInt16();
		wmfStretchDib.XDest = reader.ReadInt16();
		// The bitmap is read with the ColorUsage value just read, and the record size bounds how
		// much is consumed.
		WmfDibSerializer.ReadDibBitmap(wmfStretchDib.SourceBitmap, reader, wmfStretchDib.ColorUsage, record.Size);
	}

	public override void SelectObjectHandle(WmfObject wmfObject, WmfWriter writer)
	{
		WmfStretchDib wmfStretchDib = wmfObject as WmfStretchDib;
		if (wmfStretchDib == null)
		{
			throw new ArgumentException(GetType().Name + StringTable.GetString(1522765691) + wmfObject.GetType().Name);
		}
		// Writing must keep exactly the read order, or ProcessRecord would misplace every field
		// after the first difference.
		writer.cjgq((int)wmfStretchDib.RasterOperation);
		writer.cjgp((int)wmfStretchDib.ColorUsage);
		writer.cjgo(wmfStretchDib.SrcHeight);
		writer.cjgo(wmfStretchDib.SrcWidth);
		writer.cjgo(wmfStretchDib.YSrc);
		writer.cjgo(wmfStretchDib.XSrc);
		writer.cjgo(wmfStretchDib.DestHeight);
		writer.cjgo(wmfStretchDib.DestWidth);
		writer.cjgo(wmfStretchDib.YDest);
		writer.cjgo(wmfStretchDib.XDest);
		WmfDibSerializer.WriteDibBitmap(wmfStretchDib.SourceBitmap, writer);
	}
}
