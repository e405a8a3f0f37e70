/*
 * Handles only rounded-rectangle WMF records, and any other object throws ArgumentException naming
 * both types. In bounds-only mode the record's rectangle is reported as the area. Otherwise the
 * rectangle and a corner size, truncated to ints, go to the style's cztz.
 */
using System;
using SelneNo;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class RoundRectRecordHandler : WmfObjectHandler
{
	public RoundRectRecordHandler()
	{
	}

	public override void ProcessObject(SelneNo.FileFormats.Wmf.Objects.WmfObject obj, bool boundsOnly, IBorderSettings settings)
	{
		WmfRoundRect roundRect = obj as WmfRoundRect;
		if (roundRect == null)
		{
			throw new ArgumentException(GetType().Name + StringTable.GetString(1522765473) + obj.GetType().Name);
		}
		if (boundsOnly)
		{
			settings.SetArea(roundRect.Rectangle);
			return;
		}
		settings.GetStyle().cztz((RectangleF)roundRect.Rectangle, (SizeF)new Size((int)roundRect.Width, (int)roundRect.Height));
	}
}
