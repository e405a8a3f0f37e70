/// <summary>
/// Sealed pixel converter that has no state and only a parameterless constructor.
/// </summary>
internal sealed class ScalingBase : PixelConverterBase
{
    public ScalingBase()
    {
    }
}
