/*
 * Reads and writes the fill mode of a WMF SetPolyFillMode record and throws ArgumentException for
 * any other object type.
 */
using System;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class SetPolyFillModeHandler : WmfRecordHandler
{
	public SetPolyFillModeHandler()
	{
	}

	public override void ProcessRecord(WmfObject @object, BinaryStreamReader reader, WmfRecord record)
	{
		if (!(@object is WmfSetPolyFillMode wmfSetPolyFillMode))
		{
			throw new ArgumentException(GetType().Name + StringTable.GetString(1522765660) + @object.GetType().Name);
		}
		wmfSetPolyFillMode.PolyFillMode = (SelneNo.FileFormats.Wmf.Consts.WmfPolyFillMode)reader.ReadInt16();
		// The reserved word is read only when record.Size is above 4, so a record of size 4
		// carries only the mode.
		if (record.Size > 4)
		{
			wmfSetPolyFillMode.Reserved = reader.ReadUInt16();
		}
	}

	public override void SelectObjectHandle(WmfObject @object, WmfWriter writer)
	{
		WmfSetPolyFillMode wmfSetPolyFillMode = @object as WmfSetPolyFillMode;
		if (wmfSetPolyFillMode == null)
		{
			throw new ArgumentException(GetType().Name + StringTable.GetString(1522765691) + @object.GetType().Name);
		}
		// The mode is written as a little-endian 16-bit word, and the reserved word is not written.
		writer.WriteByte((byte)(short)wmfSetPolyFillMode.PolyFillMode);
		// Shifting by 8 takes the high byte, so a mode of 2 is written as 02 00.
		writer.WriteByte((byte)((short)wmfSetPolyFillMode.PolyFillMode >> 8));
	}
}
