/*
 * Reads and writes a WMF escape record, made of a 16-bit escape type followed by a body handled by
 * the type-specific handler from EscapeRecordFactory. Both directions reject objects that are not
 * WmfEscape with an ArgumentException naming both types.
 */
using System;
using SelneNo.FileFormats.Wmf.Consts;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class WmfEscapeHandler : WmfRecordHandler
{
	public WmfEscapeHandler()
	{
	}

	public override void ProcessRecord(WmfObject result, BinaryStreamReader reader, WmfRecord record)
	{
		WmfEscape wmfEscape = result as WmfEscape;
		if (!(result is WmfEscape))
		{
			throw new ArgumentException(GetType().Name + StringTable.GetString(1522765660) + result.GetType().Name);
		}
		// The type is read first because it selects the handler that reads the rest, and writing
		// keeps the same order.
		wmfEscape.EscapeType = (WmfMetafileEscapes)reader.ReadInt16();
		EscapeRecordFactory.CreateEscapeRecord(wmfEscape.EscapeType);
		WmfEscapeHandler2 function = EscapeRecordFactory.CreateEscapeRecord(wmfEscape.EscapeType);
		wmfEscape.EscapeRecord = function.ReadRecord(reader, record);
	}

	public override void SelectObjectHandle(WmfObject result, WmfWriter writer)
	{
		WmfEscape wmfEscape = result as WmfEscape;
		if (wmfEscape == null)
		{
			throw new ArgumentException(GetType().Name + StringTable.GetString(1522765691) + result.GetType().Name);
		}
		WmfEscapeHandler2 function = EscapeRecordFactory.CreateEscapeRecord(wmfEscape.EscapeType);
		writer.WriteInt16((short)wmfEscape.EscapeType);
		function.WriteRecord(wmfEscape.EscapeRecord, writer);
	}
}
