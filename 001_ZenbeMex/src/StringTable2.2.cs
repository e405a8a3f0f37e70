/*
 * Keeps static state for looking up strings by integer id: raw data, a stream source, a read
 * position, counters, load flags and a thread-safe cache of resolved strings.
 */
using System.Collections.Concurrent;
using System.IO;
using System.Runtime.CompilerServices;

internal static partial class StringTable2
{
    private static byte[] data;
    private static StreamSource source;
    private static int position;
    private static short version;
    private static int count;
    private static int counter;
    private static ConcurrentDictionary<int, string> cache;
    private static LoadFlags flags;
    [MethodImpl(MethodImplOptions.NoInlining)]
    static StringTable2()
    {
        int key;
        int seed = -412992872;
        key = 75477963 - seed;
        // The cache is created before Initialized is added to flags.
        cache = new ConcurrentDictionary<int, string>();
        counter += -~-~-~~-~(-904233611 + seed ^ key);
        flags |= LoadFlags.Initialized;
    }
    private sealed class StreamSource
    {
        private Stream stream;
        private byte[] buffer;
        /// <summary>
        /// Wraps a stream with a four-byte scratch buffer allocated once.
        /// </summary>
        public StreamSource(Stream stream)
        {
            this.stream = stream;
            buffer = new byte[4];
        }
    }
}
