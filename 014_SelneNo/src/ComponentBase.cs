/// <summary>
/// Abstract base that fixes abq's type argument to IScopedConfig and adds no members.
/// </summary>
internal abstract class ComponentBase : abq<IScopedConfig>
{
    protected ComponentBase()
    {
    }
}
