/*
 * Contract for a byte array: get it, set it, or open it as a Stream.
 */
using System.IO;

internal interface IBlobStore
{
    byte[] Blob();

    void Blob(byte[] data);

    Stream OpenBlob();
}
