/*
 * Contract that returns a Stream from Encode or Decode of a given base Stream.
 */
using System.IO;

internal interface IStreamFilter
{
    Stream Encode(Stream baseStream);

    Stream Decode(Stream baseStream);
}
