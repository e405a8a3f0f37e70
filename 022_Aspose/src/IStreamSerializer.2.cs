/*
 * Extracts bytes from a stream container, and writes a byte array to a stream.
 */
using System;
using System.IO;
using Aspose.PSD;

internal interface IStreamSerializer {
    Byte[] ExtractBytes(StreamContainer container);
    void WriteBytes(Byte[] data, Stream stream);
}
