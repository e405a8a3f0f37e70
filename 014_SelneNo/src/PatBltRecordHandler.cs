/*
 * Plays a WMF pattern block-transfer record. When rendering, it sets the target's position from
 * the record's point and size; otherwise it only checks the record type.
 */
using System;
using SelneNo;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class PatBltRecordHandler : WmfRecordHandler
{
	public override void Play(WmfObject record, bool render, IPositionable target)
	{
		WmfPatBlt wmfPatBlt = record as WmfPatBlt;
		if (wmfPatBlt == null)
		{
			throw new ArgumentException(GetType().Name + StringDecoder.DecodeString(312921183) + record.GetType().Name);
		}
		if (render)
		{
			Point point = wmfPatBlt.Point;
			// The casts to int truncate any fractional width or height.
			target.SetPosition(new Rectangle(point.X, point.Y, (int)wmfPatBlt.Width, (int)wmfPatBlt.Height));
		}
	}
}
