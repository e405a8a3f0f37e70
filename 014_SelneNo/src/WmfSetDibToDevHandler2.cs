/*
 * Reads and writes the fields of a WMF SetDIBitsToDevice record held in a WmfSetDibToDev object.
 * The field order is color usage, scan count, start scan, source point, height, width and
 * destination point, followed by the bitmap. Both methods use the same order so a written record
 * reads back field for field. Both throw ArgumentException for any other object type, with a
 * message built from the handler's and the object's type names.
 */
using System;
using SelneNo.FileFormats.Wmf;
using SelneNo.FileFormats.Wmf.Consts;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class WmfSetDibToDevHandler2 : WmfRecordHandler2
{
	public override void ReadRecordData(WmfObject wmfObject, WmfReader reader,
		WmfRecord record)
	{
		if (!(wmfObject is WmfSetDibToDev setDibToDev))
			throw new ArgumentException(GetType().Name +
			                            StringDecoder.DecodeString(312920616) +
			                            wmfObject.GetType().Name);
		setDibToDev.ColorUsage = (WmfColorUsageEnum) reader.ReadUInt16();
		setDibToDev.ScanCount = reader.ReadUInt16();
		setDibToDev.StartScan = reader.ReadUInt16();
		// Points are stored y before x, read with ReadSwappedPoint here and written with
		// WritePointYFirst on output.
		setDibToDev.DibPos = reader.ReadSwappedPoint();
		setDibToDev.Height = reader.ReadUInt16();
		setDibToDev.Width = reader.ReadUInt16();
		setDibToDev.DestPos = reader.ReadSwappedPoint();
		// Color usage is read before the bitmap because the bitmap reader receives it, together
		// with the record size, to interpret the bitmap data.
		WmfDibSerializer.ReadDeviceIndependentBitmap(setDibToDev.Dib, reader, setDibToDev.ColorUsage, record.Size);
	}

	public override void WriteRecordData(WmfObject wmfObject, BinaryStreamWriter writer)
	{
		if (!(wmfObject is WmfSetDibToDev setDibToDev))
			throw new ArgumentException(GetType().Name + StringDecoder.DecodeString(312920581) +
			                            wmfObject.GetType().Name);
		// The enum goes out as a 16-bit word, mirroring the ReadUInt16 cast on input.
		writer.WriteWord((int) setDibToDev.ColorUsage);
		writer.WriteWord(setDibToDev.ScanCount);
		writer.WriteWord(setDibToDev.StartScan);
		writer.WritePointYFirst(setDibToDev.DibPos);
		writer.WriteWord(setDibToDev.Height);
		writer.WriteWord(setDibToDev.Width);
		writer.WritePointYFirst(setDibToDev.DestPos);
		WmfDibSerializer.WriteDeviceIndependentBitmap(setDibToDev.Dib, writer);
	}
}
