/*
 * Reads and writes a WMF background-mode record for a WmfSetBkMode object. Both methods throw
 * ArgumentException for any other object type.
 */
using SelneNo.FileFormats.Wmf.Objects;
using System;
using SelneNo.FileFormats.Wmf;
using SelneNo.FileFormats.Wmf.Consts;

internal sealed class SetBkModeRecordHandler : WmfRecordHandler
{
	public SetBkModeRecordHandler()
	{
	}

	public override void ProcessRecord(WmfObject wmfObject, BinaryStreamReader reader, WmfRecord wmfRecord)
	{
		WmfSetBkMode setBkMode = wmfObject as WmfSetBkMode;
		if (setBkMode == null)
		{
			throw new System.ArgumentException(GetType().Name + StringTable.GetString(1522765660) + wmfObject.GetType().Name);
		}
		setBkMode.BkMode = (WmfMixMode)reader.ReadInt16();
		// The reserved 16-bit word is present only when the record Size exceeds 4.
		if (wmfRecord.Size > 4L)
		{
			setBkMode.Reserved = reader.ReadUInt16();
		}
	}

	public override void SelectObjectHandle(WmfObject wmfObject, WmfWriter writer)
	{
		WmfSetBkMode setBkMode = wmfObject as WmfSetBkMode;
		if (setBkMode == null)
		{
			throw new System.ArgumentException(GetType().Name + StringTable.GetString(1522765691) + wmfObject.GetType().Name);
		}
		// Only the mode is passed to cjgo; Reserved is never written back.
		writer.cjgo((short)setBkMode.BkMode);
	}
}
