/*
 * Reads and writes the bounding rectangle of a WMF ellipse record. Both methods throw
 * ArgumentException, naming the handler and the actual record type, when the record is not a
 * WmfEllipse.
 */
using System;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class EllipseRecordHandler2 : WmfRecordHandler
{
	public EllipseRecordHandler2()
	{
	}

	public override void ProcessRecord(WmfObject record, BinaryStreamReader reader, WmfRecord source)
	{
		WmfEllipse wmfEllipse = record as WmfEllipse;
		if (!(record is WmfEllipse))
		{
			throw new ArgumentException(base.GetType().Name + StringTable.GetString(1522765660) + record.GetType().Name);
		}
		// Reading uses ReadRectangleReversed, while the write path below uses WriteRectangle.
		wmfEllipse.Rectangle = reader.ReadRectangleReversed();
	}

	public override void SelectObjectHandle(WmfObject record, WmfWriter writer)
	{
		WmfEllipse wmfEllipse = record as WmfEllipse;
		if (wmfEllipse == null)
		{
			throw new ArgumentException(base.GetType().Name + StringTable.GetString(1522765691) + record.GetType().Name);
		}
		writer.WriteRectangle(wmfEllipse.Rectangle);
	}
}
