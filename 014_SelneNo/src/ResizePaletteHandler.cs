/*
 * Applies a WMF resize-palette record to the logical palette of the device context's palette
 * brush, making its ARGB32 entry count equal the record's NumberOfEntries; any other record type
 * throws ArgumentException.
 */
using SelneNo.FileFormats.Wmf.Objects;
using System;

internal sealed class ResizePaletteHandler : WmfRecordHandler
{
	public override void ResizePalette(WmfObject obj, bool isDistanceField, IPositionable api)
	{
		WmfResizePalette record = (obj as WmfResizePalette);
		if(record == null)
		{
			throw new ArgumentException(GetType().Name + " can't use object of " + obj.GetType().Name);
		}
		var palette = api.GetDeviceContext().GetLogPaletteBrush().GetLogPalette();


		int oldPaletteLength = palette.PaletteArgb32Entries.Length;

		if (palette.PaletteArgb32Entries.Length != record.NumberOfEntries)
		{
			var tmp = palette.PaletteArgb32Entries;
			// Array.Resize keeps existing entries up to the new length and truncates when
			// shrinking.
			Array.Resize(ref tmp, record.NumberOfEntries);
			palette.PaletteArgb32Entries = tmp;

			if (oldPaletteLength < palette.PaletteArgb32Entries.Length)
			{
				for (int i = oldPaletteLength; i < palette.PaletteArgb32Entries.Length; i++)
				{
					// Only the alpha byte is set, giving opaque black; growing from 2 to 4 entries
					// fills entries 2 and 3.
					palette.PaletteArgb32Entries[i] = unchecked((int)((uint) 0xFF << 24)); // BLACK
				}
			}
		}
	}
}
