/// <summary>
/// Returns a new ConeElementProcessor on each CreateHandler call.
/// </summary>
internal sealed class SprFactory : ColladaNodeBase2
{
    internal override ColladaReaderBase CreateHandler()
    {
        return new ConeElementProcessor();
    }
}
