/*
 * Handles a WMF StretchDIB record in one of two modes. With A_2 true, it only reports the
 * destination rectangle to A_3. Otherwise it draws the source bitmap region, stretched to the
 * destination, through A_3's style object with the record's raster operation.
 */
using SelneNo;
using System;

internal sealed class StretchDibRecordHandler : WmfObjectHandler
{
	public override void ProcessObject(SelneNo.FileFormats.Wmf.Objects.WmfObject A_1, bool A_2, IBorderSettings A_3)
	{
		SelneNo.FileFormats.Wmf.Objects.WmfStretchDib wmfStretchDib = A_1 as SelneNo.FileFormats.Wmf.Objects.WmfStretchDib;
		if (wmfStretchDib == null)
		{
			// Any other record type fails with an ArgumentException that names both this handler
			// and the received type.
			throw new ArgumentException(GetType().Name + StringTable.GetString(1522765473) + A_1.GetType().Name);
		}
		if (A_2)
		{
			// Destination values are cast to int here, while the drawing branch keeps them as
			// float.
			A_3.SetArea(new Rectangle(new Point((int)wmfStretchDib.XDest, (int)wmfStretchDib.YDest), new Size((int)wmfStretchDib.DestWidth, (int)wmfStretchDib.DestHeight)));
		}
		else
		{
			System.Drawing.Rectangle sourceRectangle = new System.Drawing.Rectangle((int)wmfStretchDib.XSrc, (int)wmfStretchDib.YSrc, (int)wmfStretchDib.SrcWidth, (int)wmfStretchDib.SrcHeight);
			System.Drawing.PointF destPoint = new System.Drawing.PointF((float)wmfStretchDib.XDest, (float)wmfStretchDib.YDest);
			System.Drawing.SizeF destSize = new System.Drawing.SizeF((float)wmfStretchDib.DestWidth, (float)wmfStretchDib.DestHeight);
			A_3.GetStyle().bpbk(wmfStretchDib.SourceBitmap, sourceRectangle, destPoint, destSize, wmfStretchDib.RasterOperation);
		}
	}
}
