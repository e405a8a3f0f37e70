/*
 * Encodes a StreamContainer into a byte array and decodes a byte array back by writing it into an
 * output Stream.
 */
using System.IO;

internal interface IStreamCodec
{
    byte[] Encode(SelneNo.StreamContainer stream);
    void Decode(byte[] data, Stream output);
}
