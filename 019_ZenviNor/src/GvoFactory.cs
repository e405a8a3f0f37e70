/// <summary>
/// Supplies a new EllipseGeometryOperation as the handler on each call.
/// </summary>
internal sealed class GvoFactory : ColladaNodeBase
{
    internal override ColladaReaderBase CreateHandler()
    {
        return new EllipseGeometryOperation();
    }
}
