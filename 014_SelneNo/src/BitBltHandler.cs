/// <summary>
/// Plays a WMF bit-block-transfer record and throws ArgumentException for any other record type.
/// When only measuring, it just reports the destination rectangle (DstPosition sized DestWidth by
/// DestHeight) to the context and returns. Otherwise it copies the record's bitmap bits, if there
/// are any, into a new device-independent bitmap. It passes that bitmap to the renderer's
/// PlayBitBlt with the destination rectangle, the raster operation, the source origin and
/// palette-index colour usage.
/// </summary>
internal sealed class BitBltHandler : WmfRecordHandler
{
    public override void ExecuteRecord(SelneNo.FileFormats.Wmf.Objects.WmfObject record, bool measureOnly, IPositionable context)
    {
        SelneNo.FileFormats.Wmf.Objects.WmfBitBlt bitBlt = record as SelneNo.FileFormats.Wmf.Objects.WmfBitBlt;
        if (bitBlt == null)
        {
            throw new System.ArgumentException(this.GetType().Name + StringDecoder.DecodeString(312921183) + record.GetType().Name);
        }
        if (measureOnly)
        {
            context.SetPosition(new SelneNo.Rectangle(bitBlt.DstPosition, new SelneNo.Size(bitBlt.DestWidth, bitBlt.DestHeight)));
            return;
        }
        SelneNo.FileFormats.Wmf.Objects.WmfDeviceIndependentBitmap bitmap = new SelneNo.FileFormats.Wmf.Objects.WmfDeviceIndependentBitmap();
        if (bitBlt.Bitmap != null)
        {
            bitmap.AData = bitBlt.Bitmap.Bits;
        }
        BitmapRenderer renderer = context.GetRenderer();
        renderer.PlayBitBlt(
            bitmap,
            bitBlt.DstPosition.X,
            bitBlt.DstPosition.Y,
            bitBlt.DestWidth,
            bitBlt.DestHeight,
            bitBlt.RasterOperation,
            bitBlt.SrcPosition.X,
            bitBlt.SrcPosition.Y,
            null,
            0,
            SelneNo.FileFormats.Emf.Emf.Consts.EmfDibColors.DIB_PAL_INDICES);
    }
}
