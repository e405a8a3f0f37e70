/*
 * Serializes a data source to bytes and deserializes bytes into a stream.
 */
using System.IO;

internal interface IStreamSerializer
{
    byte[] Serialize(DataSource source);
    void Deserialize(byte[] data, Stream stream);
}
