/// <summary>
/// Reads a value from the reader and keeps it as ContentSource.
/// </summary>
internal sealed class SourceAdapter : ElementBase2
{
    private readonly ContentSource source;

    public SourceAdapter(ByteReader reader)
    {
        source = (ContentSource)reader.ayhz();
    }
}
