/// <summary>
/// Copying yields a new instance and ignores the mapper, since this class adds no fields to copy.
/// </summary>
internal sealed class DefaultNodeFactory : ContainerNode
{
    protected override ChainNode2 Copy(IShapeMapper mapper)
    {
        return new DefaultNodeFactory();
    }
}
