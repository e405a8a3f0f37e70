/*
 * Handles a WmfBitBlt record. In record-only mode it only reports the destination rectangle.
 * Otherwise it hands a bitmap with destination, raster operation and source origin to the style's
 * bpbh.
 */
using System;

using SelneNo;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class WmfBitBltRecordHandler : WmfObjectHandler
{
	public WmfBitBltRecordHandler()
		: base()
	{
	}

	public override void ProcessObject(WmfObject wmfObject, bool recordOnly, IBorderSettings handler)
	{
		var wmfBitBlt = wmfObject as WmfBitBlt;
		// Any other record type throws, and the message names both this handler and the object's
		// type.
		if (wmfBitBlt == null)
		{
			throw new ArgumentException(GetType().Name + StringTable.GetString(1522765473) + wmfObject.GetType().Name);
		}

		if (recordOnly)
		{
			// Destination width and height are cast to int for the rectangle.
			handler.SetArea(new Rectangle(
						wmfBitBlt.DstPosition,
						new Size((int)wmfBitBlt.DestWidth, (int)wmfBitBlt.DestHeight)));
		}
		else
		{
			var bitmap = new WmfDeviceIndependentBitmap();
			// Without a source bitmap, a new bitmap with no AData assigned is passed instead.
			if (wmfBitBlt.Bitmap != null)
			{
				bitmap.AData = wmfBitBlt.Bitmap.Bits;
			}
			handler.GetStyle().bpbh(
				bitmap,
				wmfBitBlt.DstPosition.X,
				wmfBitBlt.DstPosition.Y,
				wmfBitBlt.DestWidth,
				wmfBitBlt.DestHeight,
				wmfBitBlt.RasterOperation,
				wmfBitBlt.SrcPosition.X,
				wmfBitBlt.SrcPosition.Y,
				null,
				0,
				SelneNo.FileFormats.Emf.Emf.Consts.EmfDibColors.DIB_PAL_INDICES);
		}
	}
}
