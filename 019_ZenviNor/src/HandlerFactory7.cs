/// <summary>
/// Supplies a fresh CircleArcBuilder each time CreateHandler is called.
/// </summary>
internal sealed class HandlerFactory7 : ColladaNodeBase
{
    internal override ColladaReaderBase CreateHandler()
    {
        return new CircleArcBuilder();
    }
}
