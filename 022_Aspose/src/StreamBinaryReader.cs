/*
 * BinaryReader over a stream that adds only an internal constructor.
 */
using System.IO;

internal sealed class StreamBinaryReader : BinaryReader
{
    internal StreamBinaryReader(Stream input) : base(input)
    {
    }
}
