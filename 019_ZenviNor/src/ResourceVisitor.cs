/// <summary>
/// Extractor that works only on ByteMatchingReader sources, letting the reader match its tag and
/// produce the chunk, and that wraps an offset and bytes as SampleReader entries.
/// </summary>
internal sealed class ResourceVisitor : ExtractorBase
{
    public override bool TryExtract(IHasFlag source, out DataChunk3 chunk)
    {
        ByteMatchingReader reader = source as ByteMatchingReader;
        if (reader == null)
        {
            chunk = null;
            return false;
        }

        return reader.TryMatchTag(this, out chunk);
    }

    internal DataChunk3 CreateEntry(long offset, byte[] data)
    {
        return new SampleReader(offset, data);
    }
}
