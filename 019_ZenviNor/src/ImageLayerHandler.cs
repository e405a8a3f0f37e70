internal sealed partial class ImageLayerHandler : ArcDrawerBase
{
    public ImageLayerHandler()
    {
        target = new RasterOperation2(this);
    }

    public override RecordHandlerBase2 GetTarget()
    {
        return target;
    }

    public override void ProcessNode(FileCacheKey imageLoadOptionsData, DeviceContext imageDataBlock)
    {
        CompositeKey5 palette = (CompositeKey5)imageLoadOptionsData;
        // The key must be a CompositeKey5 or the cast throws. Its second and third parts supply
        // the first two arguments and its first part the third.
        DrawArc(
            palette.GetSecond().cbcc(),
            palette.GetThird().cbcc(),
            palette.GetFirst().dzox(),
            imageDataBlock);
    }

    internal override bool TryProcess(FileCacheKey imageLoadOptionsData, DeviceContext imageDataBlock)
    {
        // Processing is accepted only when the device context has no clip region.
        return !imageDataBlock.HasClipRegion();
    }
}
