/// <summary>
/// Supplies a new SceneVisitor as this holder's reader on every CreateHandler call.
/// </summary>
internal sealed class DefaultTbzFactory : ElementHolder
{
    internal override ColladaReaderBase CreateHandler()
    {
        return new SceneVisitor();
    }
}
