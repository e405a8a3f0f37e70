/*
 * Chooses, for a Compression level, the reader and the writer classes that handle a stream.
 * Normal, None and High each map to exactly one reader and one writer; the Normal and None readers
 * take only the stream, while the High reader and every writer also get the temp-file allocator
 * and file name. Any other level throws NotSupportedException naming that level.
 */
using System;
using System.IO;
using GalnoRas.Search.Options;

internal static class CompressionFactory
{
    public static IDataSource CreateReader(Compression compression, TempFileAllocator allocator, string fileName, Stream stream)
    {
        IDataSource result;
        switch (compression)
        {
            case Compression.Normal: result = new NormalCompressionReader(stream); break;
            case Compression.None: result = new VersionedBinaryReader(stream); break;
            case Compression.High: result = new CompressedTextReader(allocator, fileName, stream); break;
            default: throw new NotSupportedException("Compression level is not supported: " + compression.ToString());
        }
        return result;
    }

    public static ITextWriter CreateWriter(Compression compression, TempFileAllocator allocator, string fileName, Stream stream)
    {
        ITextWriter result;
        switch (compression)
        {
            case Compression.Normal: result = new SegmentWriter2(allocator, fileName, stream); break;
            case Compression.None: result = new Utf16Writer(allocator, fileName, stream); break;
            case Compression.High: result = new DeflateEntryWriter(allocator, fileName, stream); break;
            default: throw new NotSupportedException("Compression level is not supported: " + compression.ToString());
        }
        return result;
    }
}
