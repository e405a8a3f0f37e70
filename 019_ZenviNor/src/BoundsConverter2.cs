/// <summary>
/// Builds a RenderResult2 from an ImageHeader2's fourth code, third code, depth and Y offset, in
/// that order, each cast to int.
/// </summary>
internal sealed class BoundsConverter2 : RectangleUnionBase
{
    /// <inheritdoc />
    internal override RenderResult2 CreateOutput(ShapeRecord5 record, RenderBridge bridge, DeviceContext2 context)
    {
        ImageHeader2 header = (ImageHeader2)record;
        return new RenderResult2((int)header.GetFourthCode(), (int)header.GetThirdCode(), (int)header.GetDepth(), (int)header.GetOffsetY());
    }
}
