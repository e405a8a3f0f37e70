/// <summary>
/// BlendBase subclass that declares nothing beyond a parameterless constructor.
/// </summary>
internal sealed class EmptyComponent : BlendBase
{
    public EmptyComponent()
    {
    }
}
