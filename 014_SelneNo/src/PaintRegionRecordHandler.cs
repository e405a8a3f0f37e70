using SelneNo.FileFormats.Wmf.Objects;

internal sealed class PaintRegionRecordHandler : WmfRecordHandler2
{
    public override void Apply(WmfObject obj, WmfReader dc, WmfRecord thisRecord)
    {
        // Only a WmfPaintRegion is accepted; any other object type is rejected with the names of
        // both types.
        if (!(obj is WmfPaintRegion paintRegion))
        {
            throw new System.ArgumentException(
                GetType().Name + StringDecoder.DecodeString(312920616) +
                obj.GetType().Name);
        }

        // The region index is a single 16-bit word, written back the same way in Write.
        paintRegion.RegionIndex = dc.ReadUInt16();
    }

    public override void Write(WmfObject obj, BinaryStreamWriter mc)
    {
        if (!(obj is WmfPaintRegion paintRegion))
        {
            throw new System.ArgumentException(
                GetType().Name + StringDecoder.DecodeString(312920581) +
                obj.GetType().Name);
        }

        mc.WriteWord(paintRegion.RegionIndex);
    }
}
