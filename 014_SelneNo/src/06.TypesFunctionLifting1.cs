/// <summary>
/// Handles a WMF StretchBlt record, and any other record type raises ArgumentException naming both
/// the handler and the record type. In measure mode it only reports the destination rectangle to
/// the target: the destination position, with width and height truncated to int. Otherwise it wraps
/// the record's bitmap bits in a new device-independent bitmap and draws it through the target's
/// renderer, using the float destination size and the record's raster operation.
/// </summary>
internal sealed class WmfStretchBltRenderer : WmfRecordHandler
{
    public override void RenderStretchBlt(SelneNo.FileFormats.Wmf.Objects.WmfObject record, bool measureOnly, IPositionable target)
    {
        SelneNo.FileFormats.Wmf.Objects.WmfStretchBlt stretchBlt = record as SelneNo.FileFormats.Wmf.Objects.WmfStretchBlt;
        if (stretchBlt == null)
        {
            throw new System.ArgumentException(GetType().Name + StringDecoder.DecodeString(312921183) + record.GetType().Name);
        }

        if (measureOnly)
        {
            target.SetPosition(new SelneNo.Rectangle(stretchBlt.DstPosition, new SelneNo.Size((int)stretchBlt.DestWidth, (int)stretchBlt.DestHeight)));
            return;
        }

        SelneNo.FileFormats.Wmf.Objects.WmfDeviceIndependentBitmap bitmap = new SelneNo.FileFormats.Wmf.Objects.WmfDeviceIndependentBitmap() { AData = stretchBlt.Bitmap.Bits };
        target.GetRenderer().DrawImage(bitmap, (System.Drawing.PointF)GeometryConverter2.ToDrawing(stretchBlt.DstPosition), GeometryConverter2.ToDrawing(new SelneNo.SizeF((float)stretchBlt.DestWidth, (float)stretchBlt.DestHeight)), stretchBlt.RasterOperation);
    }
}
