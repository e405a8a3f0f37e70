/// <summary>
/// Builds a render result from a QuadShortRecord by passing its four values to FromBounds from
/// fourth to first. Any other record type throws on the cast.
/// </summary>
internal sealed class RectangleConverter : RectangleUnionBase
{
    internal override RenderResult2 CreateOutput(ShapeRecord5 _object, RenderBridge bridge, DeviceContext2 context)
    {
        var record = (QuadShortRecord) _object;
        return RenderResult2.FromBounds(record.GetFourthValue(), record.GetThirdValue(), record.GetSecondValue(), record.GetFirstValue());
    }
}
