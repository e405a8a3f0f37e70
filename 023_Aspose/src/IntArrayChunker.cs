/*
 * Yields an int array in pieces. Count elements starting at offset in source are handed to
 * IntArrayChunker.B at most maxChunk at a time, along with a buffer, and that buffer is yielded.
 * Every piece of full size reuses one buffer object, so a caller keeping a yielded array must copy
 * it before the next MoveNext; only a shorter last piece gets a new array. Source, offset, count
 * and limit come from the Argument fields when GetEnumerator is called.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed partial class IntArrayChunker
{
    private sealed class IntChunkEnumerator : IEnumerable<int[]>, IEnumerator<int[]>
    {
        internal int[] sourceArgument;
        internal long offsetArgument;
        internal int countArgument;
        internal int maxChunkArgument;
        private int[] source;
        private long offset;
        private int count;
        private int maxChunk;
        private int state;
        private readonly int initialThreadId;
        private int[] current;
        private int chunkSize;
        private int[] buffer;
        private int remaining;
        private long position;

        public IntChunkEnumerator(int state)
        {
            this.state = state;
            this.initialThreadId = Environment.CurrentManagedThreadId;
        }

        void IDisposable.Dispose()
        {
            buffer = null;
            state = -2;
        }

        bool IEnumerator.MoveNext()
        {
            switch (state)
            {
                case 0:
                    state = -1;
                    // For count 10 and maxChunk 4 the pieces are 4, 4 and 2, and position advances
                    // from offset to offset+4 and then offset+8.
                    chunkSize = Math.Min(count, maxChunk);
                    buffer = new int[chunkSize];
                    remaining = count;
                    position = offset;
                    break;
                case 1:
                    state = -1;
                    break;
                default:
                    return false;
            }

            // A count of 0 yields nothing after allocating an empty buffer.
            if (remaining <= 0)
            {
                return false;
            }

            int size = Math.Min(chunkSize, remaining);
            remaining -= size;
            // Only a size change replaces the buffer, which happens at most once, for the final
            // shorter piece.
            if (size != buffer.Length)
            {
                buffer = new int[size];
            }

            IntArrayChunker.B<int>(source, position, buffer, 0L, size);
            position += size;
            current = buffer;
            state = 1;
            return true;
        }

        int[] IEnumerator<int[]>.Current
        {
            get { return current; }
        }

        void IEnumerator.Reset()
        {
            throw new NotSupportedException();
        }

        object IEnumerator.Current
        {
            get { return current; }
        }

        IEnumerator<int[]> IEnumerable<int[]>.GetEnumerator()
        {
            IntChunkEnumerator enumerator;
            if (state == -2 && initialThreadId == Environment.CurrentManagedThreadId)
            {
                state = 0;
                enumerator = this;
            }
            else
            {
                enumerator = new IntChunkEnumerator(0);
            }

            // These are copied on every GetEnumerator call, so a later change to an Argument field
            // affects only enumerators requested afterwards.
            enumerator.source = sourceArgument;
            enumerator.offset = offsetArgument;
            enumerator.count = countArgument;
            enumerator.maxChunk = maxChunkArgument;
            return enumerator;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable<int[]>)this).GetEnumerator();
        }
    }
}
