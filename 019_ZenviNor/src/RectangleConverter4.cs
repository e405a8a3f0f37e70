/// <summary>
/// Builds a render result from the shape's fourth code, third code, end Y and end X, in that order,
/// each cast to int.
/// </summary>
internal sealed class RectangleConverter4 : RectangleUnionBase
{
    internal override RenderResult2 CreateOutput(ShapeRecord5 shape, RenderBridge bridge, DeviceContext2 context)
    {
        ArrowSettings settings = (ArrowSettings)shape;
        return new RenderResult2((int)settings.GetFourthCode(), (int)settings.GetThirdCode(), (int)settings.GetEndY(), (int)settings.GetEndX());
    }
}
