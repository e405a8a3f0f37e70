/*
 * Reads and writes the WMF record that creates a DIB pattern brush: two 16-bit values, style then
 * color usage, followed by the device-independent bitmap. Both methods reject objects of any other
 * type with an ArgumentException naming the handler and the object type.
 */
using System;
using SelneNo.FileFormats.Wmf.Consts;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class WmfDibPatternBrushHandler : WmfSelectObjectRecordHandler
{
public WmfDibPatternBrushHandler()
	{
	}

public override void ProcessRecord(WmfObject wmfObject, BinaryStreamReader reader, WmfRecord record)
	{
		WmfDibCreatePatternBrush wmfDibCreatePatternBrush = wmfObject as WmfDibCreatePatternBrush;
		if (wmfDibCreatePatternBrush == null)
		{
			throw new ArgumentException(GetType().Name + StringTable.GetString(1522765660) + wmfObject.GetType().Name);
		}
		// Base record processing runs before the brush fields are read, and the color usage is
		// read before the bitmap because ReadDibBitmap takes it along with record.Size.
		base.ProcessRecord(wmfObject, reader, record);
		wmfDibCreatePatternBrush.Style = (WmfBrushStyle)reader.ReadUInt16();
		wmfDibCreatePatternBrush.ColorUsage = (WmfColorUsageEnum)reader.ReadUInt16();
		wmfDibCreatePatternBrush.SourceBitmap = new WmfDeviceIndependentBitmap();
		WmfDibSerializer.ReadDibBitmap(wmfDibCreatePatternBrush.SourceBitmap, reader, wmfDibCreatePatternBrush.ColorUsage, record.Size);
	}

public override void SelectObjectHandle(WmfObject wmfObject, WmfWriter writer)
	{
		WmfDibCreatePatternBrush wmfDibCreatePatternBrush = wmfObject as WmfDibCreatePatternBrush;
		if (wmfDibCreatePatternBrush == null)
		{
			throw new ArgumentException(GetType().Name + StringTable.GetString(1522765691) + wmfObject.GetType().Name);
		}
		writer.cjgp((int)wmfDibCreatePatternBrush.Style);
		writer.cjgp((int)wmfDibCreatePatternBrush.ColorUsage);
		WmfDibSerializer.WriteDibBitmap(wmfDibCreatePatternBrush.SourceBitmap, writer);
	}
}
