/// <summary>
/// Base of the factories that make a document source for a path.
/// </summary>
internal abstract class SourceFactory
{
    protected SourceFactory()
    {
    }
}
