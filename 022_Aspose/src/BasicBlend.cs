/// <summary>
/// BlendBase subclass that adds nothing beyond a parameterless constructor.
/// </summary>
internal sealed class BasicBlend : BlendBase
{
    public BasicBlend()
    {
    }
}
