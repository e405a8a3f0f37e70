internal sealed class SetPixelRecordHandler : WmfRecordHandler2
{
    /// <summary>
    /// The color is read first, then the point with its coordinates swapped. RenderRecord writes
    /// the same order with Y first, so the two methods must change together.
    /// </summary>
    public override void ApplyRecord(SelneNo.FileFormats.Wmf.Objects.WmfObject record,
        WmfReader reader, SelneNo.FileFormats.Wmf.Objects.WmfRecord source)
    {
        SelneNo.FileFormats.Wmf.Objects.WmfSetPixel setPixel =
            record as SelneNo.FileFormats.Wmf.Objects.WmfSetPixel;

        if (setPixel == null) {
            // Any record other than WmfSetPixel is rejected with ArgumentException.
            throw new System.ArgumentException(GetType().Name + StringDecoder.DecodeString(312920616) + record.GetType().Name);
        }

        setPixel.ColorRef = reader.ReadColor();

        setPixel.Point = reader.ReadSwappedPoint();
    }

    public override void RenderRecord(SelneNo.FileFormats.Wmf.Objects.WmfObject record, BinaryStreamWriter writer)
    {
        SelneNo.FileFormats.Wmf.Objects.WmfSetPixel setPixel =
            record as SelneNo.FileFormats.Wmf.Objects.WmfSetPixel;

        if (setPixel == null) {
            throw new System.ArgumentException(GetType().Name + StringDecoder.DecodeString(312920581) + record.GetType().Name);
        }

        writer.WriteColorRef(setPixel.ColorRef);

        writer.WritePointYFirst(setPixel.Point);
    }
}
