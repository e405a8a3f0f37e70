/*
 * Wraps a given stream in a RunLengthEncodingStream that carries this source's cancellation token,
 * and writes one entry made of two resource strings to an OffsetTableWriter.
 */
using System.IO;

internal sealed class StreamFilter : ImageDataSourceBase
{
    internal override Stream __n1c84983e9243ec52dec9b4f7(Stream stream)
    {
        Stream baseStream = stream;
        var writer = new RunLengthEncodingStream(baseStream);
        writer.SetCancellationToken(GetCancellationToken());
        return writer;
    }

    internal override void Apply(OffsetTableWriter target)
    {
        OffsetTableWriter writer = target;
        writer.WriteEntry(ResourceStrings2.GetString(-922786991), ResourceStrings2.GetString(-922786730));
    }
}
