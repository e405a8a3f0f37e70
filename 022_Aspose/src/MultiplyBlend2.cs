/// <summary>
/// Concrete BlendBase that adds only a public parameterless constructor.
/// </summary>
internal sealed class MultiplyBlend2 : BlendBase
{
    public MultiplyBlend2()
    {
    }
}
