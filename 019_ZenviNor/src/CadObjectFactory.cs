/// <summary>
/// A Collada node type whose handler is a new ColladaPlaneSectioner on every call.
/// </summary>
internal sealed class CadObjectFactory : ColladaNodeBase2
{
    internal override ColladaReaderBase CreateHandler() => new ColladaPlaneSectioner();
}
