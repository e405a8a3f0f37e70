/*
 * Reads images from a path or stream, and writes documents to either, with options.
 */
using System.IO;

internal interface IFileCodec
{
    Image2 Read(string path, ReadOptions options);
    Image2 Read(Stream stream, ReadOptions options);
    void Write(Document2 document, string path, WriteOptions options);
    void Write(Document2 document, Stream stream, WriteOptions options);
}
