internal static partial class StringTable
{
    private static byte[] buffer;
    private static StringTable.StreamBuffer streamBuffer;
    private static int offset = 0;
    private static int position;
    /// <summary>
    /// ConcurrentDictionary allows reads and inserts from several threads without an outside lock,
    /// which a plain Dictionary would need.
    /// </summary>
    private static System.Collections.Concurrent.ConcurrentDictionary<int, string> cache = new System.Collections.Concurrent.ConcurrentDictionary<int, string>();
    private static byte[] data;
    private static int counter;
    private static short marker;
    private static StringTable.CacheFlags flags;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    static StringTable()
    {
        int seed = 1554793178;
        int mixed = 972952560 + seed;
        // counter, a static int, is 0 before this line; the int sums here can exceed int range
        // and, in C#'s default unchecked context, wrap instead of throwing.
        counter += 1 - ((271205357 - seed) ^ mixed);
        flags |= (StringTable.CacheFlags)16;
    }

    /// <summary>
    /// Pairs a stream with a four-byte buffer allocated once per wrapper in its constructor.
    /// </summary>
    private sealed class StreamBuffer
    {
        private System.IO.Stream stream;
        private byte[] buffer;

        /// <summary>
        /// Initializes a new instance of the <see cref="StreamBuffer"/> class.
        /// </summary>
        /// <param name="stream">The source stream.</param>
        public StreamBuffer(System.IO.Stream stream)
        {
            this.stream = stream;
            buffer = new byte[4];
        }
    }
}
