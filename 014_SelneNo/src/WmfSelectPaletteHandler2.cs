/*
 * Reads and writes the body of a select-palette record, a single 16-bit object index, so a read
 * followed by a write reproduces it.
 */
using System;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class WmfSelectPaletteHandler2 : WmfRecordHandler
{
	public WmfSelectPaletteHandler2()
	{
	}

	public override void ProcessRecord(WmfObject obj, BinaryStreamReader reader, WmfRecord record)
	{
		WmfSelectPalette selectPalette = obj as WmfSelectPalette;
		// Both directions reject objects other than WmfSelectPalette with an ArgumentException
		// naming the actual type.
		if (selectPalette == null)
		{
			throw new ArgumentException(GetType().Name + StringTable.GetString(1522765660) + obj.GetType().Name);
		}
		selectPalette.ObjectIndex = reader.ReadUInt16();
	}

	public override void SelectObjectHandle(WmfObject obj, WmfWriter writer)
	{
		WmfSelectPalette selectPalette = obj as WmfSelectPalette;
		if (selectPalette == null)
		{
			throw new ArgumentException(GetType().Name + StringTable.GetString(1522765691) + obj.GetType().Name);
		}
		writer.WriteUInt16(selectPalette.ObjectIndex);
	}
}
