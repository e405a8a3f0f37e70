/// <summary>
/// Wraps each given stream in a StreamProcessor and, when configured, passes two fixed strings to
/// the index writer.
/// </summary>
internal sealed class StreamFilterFactory : StreamFilter2
{
    internal override System.IO.Stream __n90f856f23a34c56beaa4f1d2(System.IO.Stream stream)
    {
        return new StreamProcessor(stream);
    }

    internal override void Configure(IndexWriter context)
    {
        context.bfeq(StringDecoder.DecodeString(312835239), StringDecoder.DecodeString(312835128));
    }
}
