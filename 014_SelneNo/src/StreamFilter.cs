/*
 * Wraps a given stream in a RunLengthEncoder and configures an index writer with a pair of stored
 * string values.
 */
using System.IO;


internal sealed class StreamFilter : StreamFilter2
{
    internal override Stream __n90f856f23a34c56beaa4f1d2(Stream stream)
    {
        return new RunLengthEncoder(stream);
    }
    internal override void Configure(IndexWriter writer)
    {
        writer.bfeq(StringDecoder.DecodeString(312835239), StringDecoder.DecodeString(312836010));
    }
}
