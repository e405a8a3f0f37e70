/// <summary>
/// Builds a RenderResult2 from the TrailerRecord's fourth code, third code, third short and second
/// short, in that order, each cast to int.
/// </summary>
internal sealed class ImageBoundsFactory : RectangleUnionBase
{
    internal override RenderResult2 CreateOutput(ShapeRecord5 shape, RenderBridge bridge, DeviceContext2 context)
    {
        TrailerRecord record = (TrailerRecord)shape;
        return new RenderResult2((int)record.GetFourthCode(), (int)record.GetThirdCode(), (int)record.GetThirdShort(), (int)record.GetSecondShort());
    }
}
