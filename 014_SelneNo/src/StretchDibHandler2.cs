/*
 * Reads and writes the fixed fields of a WMF StretchDIB record followed by its device-independent
 * bitmap. Both directions use the same order: raster operation as 32 bits, colour usage as 16
 * bits, then source height, width, y and x, then destination height, width, y and x as 16-bit
 * values. A change to one order has to be made in the other too. Objects that are not
 * WmfStretchDib throw ArgumentException.
 */
using SelneNo.FileFormats.Wmf.Consts;
using SelneNo.FileFormats.Wmf.Objects;
using System;

internal sealed class StretchDibHandler2 : WmfRecordHandler2
{
	public override void ReadFrom(WmfObject obj, WmfReader reader, WmfRecord parent)
	{
		WmfStretchDib dib = (obj as WmfStretchDib);
		if( !(obj is WmfStretchDib))
		{
			throw new ArgumentException(this.GetType().Name + " can't use object of " + obj.GetType().Name);
		}
		dib.RasterOperation = (WmfTernaryRasterOperation) reader.ReadInt32();
		dib.ColorUsage = (WmfColorUsageEnum) reader.ReadUInt16();
		dib.SrcHeight = reader.ReadInt16();
		dib.SrcWidth = reader.ReadInt16();
		dib.YSrc = reader.ReadInt16();
		dib.XSrc = reader.ReadInt16();
		dib.DestHeight = reader.ReadInt16();
		dib.DestWidth = reader.ReadInt16();
		dib.YDest = reader.ReadInt16();
		dib.XDest = reader.ReadInt16();
		// The bitmap comes last, after the ten fixed fields, and is read with the colour usage
		// just read and the parent record's size.
		WmfDibSerializer.ReadDeviceIndependentBitmap(dib.SourceBitmap, reader, dib.ColorUsage, parent.Size);
	}

	public override void WriteTo(WmfObject obj, BinaryStreamWriter writer)
	{
		WmfStretchDib dib = (obj as WmfStretchDib);
		if(dib == null)
		{
			throw new ArgumentException(GetType().Name + " can't use object of " + obj.GetType().Name);
		}

		writer.WriteDword((int)dib.RasterOperation);
		writer.WriteWord((int)dib.ColorUsage);
		writer.WriteShort(dib.SrcHeight);
		writer.WriteShort(dib.SrcWidth);
		writer.WriteShort(dib.YSrc);
		writer.WriteShort(dib.XSrc);
		writer.WriteShort(dib.DestHeight);
		writer.WriteShort(dib.DestWidth);
		writer.WriteShort(dib.YDest);
		writer.WriteShort(dib.XDest);

		// Written after the fixed fields, matching where ReadFrom expects the bitmap.
		WmfDibSerializer.WriteDeviceIndependentBitmap(dib.SourceBitmap, writer);
	}
}
