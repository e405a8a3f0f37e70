/*
 * Handles the rectangle of a WMF exclude-clip-rect record. ProcessRecord fills
 * WmfExcludeClipRect.Rectangle using ReadRectangleReversed, and SelectObjectHandle writes it back
 * with WriteRectangle. Both throw ArgumentException naming the handler type and the actual type of
 * any other WmfObject.
 */
using System;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class ExcludeClipRectHandler : WmfRecordHandler
{
	public ExcludeClipRectHandler()
	{
	}

	public override void ProcessRecord(WmfObject @object, BinaryStreamReader reader, WmfRecord record)
	{
		if (!(@object is WmfExcludeClipRect wmfExcludeClipRect))
		{
			throw new ArgumentException(GetType().Name + StringTable.GetString(1522765660) + @object.GetType().Name);
		}
		wmfExcludeClipRect.Rectangle = reader.ReadRectangleReversed();
	}

	public override void SelectObjectHandle(WmfObject @object, WmfWriter writer)
	{
		if (!(@object is WmfExcludeClipRect wmfExcludeClipRect))
		{
			throw new ArgumentException(GetType().Name + StringTable.GetString(1522765691) + @object.GetType().Name);
		}
		writer.WriteRectangle(wmfExcludeClipRect.Rectangle);
	}
}
