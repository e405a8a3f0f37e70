/*
 * Both methods hand back the very stream they are given.
 */
using System.IO;

internal static class PassThroughStreams
{
    public static Stream ReturnStream(Stream stream) => stream;

    public static Stream ReturnStreamCopy(Stream stream) => stream;
}
