/// <summary>
/// Abstract base that keeps the source slice given at construction for GetTarget and leaves GetKey
/// to subclasses.
/// </summary>
internal abstract class ResourceNodeBase : IHasTarget
{
    private readonly StringSlice target;

    public abstract string GetKey();

    public ResourceNodeBase(StringSlice slice)
    {
        target = slice;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public StringSlice GetTarget()
    {
        return target;
    }
}
