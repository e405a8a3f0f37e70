/*
 * Applies an animate-palette record by copying its entries into the current logical palette,
 * beginning at Start. A negative Start does nothing, and the loop stops at whichever palette ends
 * first: with 16 target entries, Start 12 and 8 source entries, entries 12 to 15 receive the first
 * four.
 */
using System;
using SelneNo.FileFormats.Emf.Emf.Objects;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class WmfAnimatePaletteHandler : WmfObjectHandler
{
public WmfAnimatePaletteHandler()
	{
	}

public override void ProcessObject(WmfObject wmfObject, bool enabled, IBorderSettings settings)
	{
		WmfAnimatePalette wmfAnimatePalette = wmfObject as WmfAnimatePalette;
		if (wmfAnimatePalette == null)
		{
			throw new ArgumentException(GetType().Name + StringTable.GetString(1522765473) + wmfObject.GetType().Name);
		}
		EmfLogPalette emfLogPalette = settings.GetStyle().bpbe().cigg();
		int start = wmfAnimatePalette.Start;
		if (start < 0)
		{
			return;
		}
		for (int i = 0; i < wmfAnimatePalette.LogPalette.PaletteArgb32Entries.Length && i < emfLogPalette.PaletteArgb32Entries.Length - start; i++)
		{
			emfLogPalette.PaletteArgb32Entries[start + i] = wmfAnimatePalette.LogPalette.PaletteArgb32Entries[i];
		}
	}
}
