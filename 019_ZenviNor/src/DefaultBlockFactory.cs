/// <summary>
/// Supplies a new BlockNode each time a handler is requested.
/// </summary>
internal sealed class DefaultBlockFactory : ColladaNodeBase2
{
    internal override ColladaReaderBase CreateHandler()
    {
        return new BlockNode();
    }
}
