/*
 * Extension methods that dispose a stream or a memory stream by calling Dispose on it.
 */
using System.IO;

	internal static class StreamExtensions{public static void DisposeStream(this Stream stream){stream.Dispose();}public static void DisposeMemoryStream(this MemoryStream stream){stream.Dispose();}}
