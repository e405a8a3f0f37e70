/*
 * Reads and writes the single point of a line-to record with ReadPointYX and WritePointYX, so both
 * directions use the same field order. Both methods raise ArgumentException, naming the handler
 * type and the object type, for anything other than a WmfLineTo.
 */
using System;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class LineToRecordHandler2 : WmfRecordHandler
{
	public LineToRecordHandler2()
		:
		base()
	{
	}
	
	public override void ProcessRecord(WmfObject wmfObject, BinaryStreamReader reader, WmfRecord record)
	{
		WmfLineTo wmfLineTo = wmfObject as WmfLineTo;
		if (!(wmfObject is WmfLineTo))
		{
			throw new ArgumentException(base.GetType().Name + StringTable.GetString(1522765660) + wmfObject.GetType().Name);
		}
		wmfLineTo.Point = reader.ReadPointYX();
	}
	
	public override void SelectObjectHandle(WmfObject wmfObject, WmfWriter writer)
	{
		WmfLineTo wmfLineTo = wmfObject as WmfLineTo;
		if (wmfLineTo == null)
		{
			throw new ArgumentException(base.GetType().Name + StringTable.GetString(1522765691) + wmfObject.GetType().Name);
		}
		writer.WritePointYX(wmfLineTo.Point);
	}
}
