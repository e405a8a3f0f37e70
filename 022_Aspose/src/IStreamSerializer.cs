/*
 * Serializes a StreamContainer to bytes, or writes a byte array to a Stream.
 */
using System.IO;
using Aspose.PSD;

internal interface IStreamSerializer
{
    byte[] Serialize(StreamContainer container);

    void Serialize(byte[] data, Stream stream);
}
