/*
 * Paired Encode and Decode calls, each mapping an input Stream to a Stream.
 */
using System.IO;

internal interface IStreamTransform3
{
    Stream Encode(Stream input);

    Stream Decode(Stream input);
}
