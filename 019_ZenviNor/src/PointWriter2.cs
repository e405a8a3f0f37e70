/// <summary>
/// Offsets the viewport by a ShortValuePair, passing its second value and then its first to
/// IntPoint.
/// </summary>
internal sealed class PointWriter2 : EntityReaderBase
{
    internal override void ReadFrom(ShapeRecord5 record, RenderBridge bridge, DeviceContext2 context)
    {
        ShortValuePair pair = (ShortValuePair)record;
        context.OffsetViewport(new IntPoint((int)pair.GetSecondValue(), (int)pair.GetFirstValue()));
    }
}
