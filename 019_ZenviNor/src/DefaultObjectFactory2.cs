/// <summary>
/// Node type whose handler factory returns a new TorusConverter on each call.
/// </summary>
internal sealed class DefaultObjectFactory2 : ColladaNodeBase2
{
    internal override ColladaReaderBase CreateHandler()
    {
        return new TorusConverter();
    }
}
