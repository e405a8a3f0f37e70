/*
 * Applies a WMF palette-creation object to the style in settings by passing its Index and
 * LogPalette to cigj. Any other object type throws ArgumentException naming the handler and the
 * type it received.
 */
using System;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class WmfCreatePaletteHandler2 : WmfObjectHandler
{
	public WmfCreatePaletteHandler2()
	{
	}

	public override void ProcessObject(WmfObject wmfObject, bool flag, IBorderSettings settings)
	{
		WmfCreatePalette wmfCreatePalette = wmfObject as WmfCreatePalette;
		if (wmfCreatePalette == null)
		{
			throw new ArgumentException(GetType().Name + StringTable.GetString(1522765473) + wmfObject.GetType().Name);
		}
		settings.GetStyle().bpbe().cigj(wmfCreatePalette.Index, wmfCreatePalette.LogPalette);
	}
}
