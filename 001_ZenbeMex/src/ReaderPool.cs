/// <summary>
/// Hands out JsonWriter2 instances per thread. The outermost acquisition reuses the thread's shared
/// writer, and for buffered calls its shared buffer, both reset for the call. Nested acquisitions
/// get fresh instances. Depth counts open acquisitions, so each one needs a matching release on the
/// same thread, or the shared pair is never handed out again.
/// </summary>
internal static class ReaderPool {
    [System.ThreadStatic]
    private static ReaderPool.ThreadState current;

    public static JsonWriter2 Acquire(SerializationContext context, out BufferedWriteStream buffer) {
        return AcquireWithCapacity(context.GetFormat(), context.GetInitialCapacity(), out buffer);
    }

    public static JsonWriter2 AcquireWithCapacity(TextFormat format, int capacity, out BufferedWriteStream buffer) {
        // ThreadStatic fields start null on each thread, so state is created lazily here rather
        // than by an initializer.
        ReaderPool.ThreadState state =
           current ??= new ReaderPool.ThreadState();
        JsonWriter2 writer;
        // Post-increment tests the old depth: the first call sees 0 and takes the shared pair, a
        // nested one sees 1 and allocates; e.g. two nested acquisitions leave Depth at 2 until
        // both are released.
        if (state.Depth++ == 0) {
            buffer = state.SharedBuffer;
            writer = state.SharedWriter;
            buffer.Reset(capacity);
            writer.Reinitialize(buffer, format);
        } else {
            buffer = new BufferedWriteStream(capacity);
            writer = new JsonWriter2(buffer, format);
        }

        return writer;
    }

    public static JsonWriter2 AcquireWithWriter(SerializationContext context, ICollectionProvider<byte> output) {
        ReaderPool.ThreadState state =
           current ??= new ReaderPool.ThreadState();
        JsonWriter2 writer;
        if (state.Depth++ == 0) {
            writer = state.SharedWriter;
            writer.Reinitialize(output, context.GetFormat());
        } else {
            writer = new JsonWriter2(output, context.GetFormat());
        }

        return writer;
    }

    public static void ReleaseWithBuffer(JsonWriter2 writer, BufferedWriteStream buffer) {
        ReaderPool.ThreadState state =
           current;
        writer.Complete();
        // The buffer is released too, so this pairs with the buffered acquisitions, while Release
        // pairs with AcquireWithWriter.
        buffer.Release();
        int depth = state.Depth - 1;
        state.Depth = depth;
    }

    public static void Release(JsonWriter2 writer) {
        ReaderPool.ThreadState state =
           current;
        writer.Complete();
        int depth = state.Depth - 1;
        state.Depth = depth;
    }

    private sealed class ThreadState {
        public readonly BufferedWriteStream SharedBuffer;
        public readonly JsonWriter2 SharedWriter;
        public int Depth;
        public ThreadState() {
            SharedBuffer =
               BufferedWriteStream.Create();
            SharedWriter =
               JsonWriter2.Create();
        }
    }
}
