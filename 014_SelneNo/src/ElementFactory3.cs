/// <summary>
/// Hands out a new MeasurementRecord on every transformer request.
/// </summary>
[Tag]
internal sealed class ElementFactory3 : IHasTransformer
{
    public StyledElement GetTransformer()
    {
        return new MeasurementRecord();
    }
}
