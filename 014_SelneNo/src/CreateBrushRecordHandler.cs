/*
 * Plays a WMF brush-creation record by storing its logical brush in the target context's object
 * table under the record's index, whether or not rendering is on.
 */
using System;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class CreateBrushRecordHandler : WmfRecordHandler
{
	public override void Play(WmfObject record, bool render, IPositionable target)
	{
		WmfCreateBrushInDirect wmfCreateBrushInDirect = record as WmfCreateBrushInDirect;
		if (wmfCreateBrushInDirect == null)
		{
			// Other record types are rejected, and the message names both the handler and the
			// actual type.
			throw new ArgumentException(GetType().Name + StringDecoder.DecodeString(312921183) + record.GetType().Name);
		}
		target.GetContext().GetObjects().AddBrush(wmfCreateBrushInDirect.Index, wmfCreateBrushInDirect.LogBrush);
	}
}
