/*
 * Position helpers for streams that report Length. SeekForward only moves the position ahead and
 * leaves it unchanged at or past the target.
 */
using System.IO;

internal static class StreamExtensions
{
    public static bool IsAtEnd(this Stream stream)
    {
        return stream.Position >= stream.Length;
    }
    public static long RemainingBytes(this Stream stream)
    {
        return stream.Length - stream.Position;
    }
    public static void SeekForward(this Stream stream, long pos)
    {
        if (stream.Position < pos) { stream.Position = pos; }
    }
}
