/*
 * Decodes a Stream with LoadOptions2 into a StreamContext.
 */
using System.IO;

internal interface IStreamDecoder
{
    StreamContext Decode(System.IO.Stream p0, LoadOptions2 p1);
}
