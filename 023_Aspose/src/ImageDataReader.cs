/*
 * Yields one byte array per row of a region, built from a flat index array. For each row below
 * region.t(), every column's entry of indices is cast to int and passed to the owner's d, and the
 * result goes to the static d with t.kxr() and the owner's n. After the row, the static d and mis
 * run on n, and n.d() is the yielded array. Region and indices are captured from the Argument
 * fields when GetEnumerator is called.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed partial class ImageDataReader : IProcessor
{
    private sealed class ByteRowEnumerator : IEnumerable<byte[]>, IEnumerator<byte[]>
    {
        internal ImageDataReader owner;
        internal ImageRegion regionArgument;
        internal uint[] indicesArgument;
        private ImageRegion region;
        private uint[] indices;
        private int state;
        private readonly int initialThreadId;
        private byte[] current;
        private int row;

        public ByteRowEnumerator(int state)
        {
            this.state = state;
            this.initialThreadId = Environment.CurrentManagedThreadId;
        }

        void IDisposable.Dispose()
        {
            state = -2;
        }

        bool IEnumerator.MoveNext()
        {
            ImageDataReader reader = owner;
            switch (state)
            {
                case 0:
                    state = -1;
                    row = 0;
                    break;
                case 1:
                    state = -1;
                    row++;
                    break;
                default:
                    return false;
            }

            // This check comes before any work, so a region whose t() is 0 or less yields nothing.
            if (row >= region.t())
            {
                return false;
            }

            // indices is row-major with c() as the stride: if c() is 5, row 2 reads entries 10 to
            // 14, so the array needs at least t() times c() entries.
            int offset = row * region.c();
            for (int column = 0; column < region.c(); column++)
            {
                ImageDataReader.d(reader.d((int)indices[offset + column]), (int)reader.t.kxr(), reader.n);
            }

            // Every row is built in the same owner's n, so rows are produced strictly one after
            // another.
            ImageDataReader.d(reader.n);
            reader.n.mis();
            current = reader.n.d();
            state = 1;
            return true;
        }

        byte[] IEnumerator<byte[]>.Current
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

        IEnumerator<byte[]> IEnumerable<byte[]>.GetEnumerator()
        {
            ByteRowEnumerator enumerator;
            if (state == -2 && initialThreadId == Environment.CurrentManagedThreadId)
            {
                state = 0;
                enumerator = this;
            }
            else
            {
                enumerator = new ByteRowEnumerator(0);
                enumerator.owner = owner;
            }

            enumerator.region = regionArgument;
            enumerator.indices = indicesArgument;
            return enumerator;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable<byte[]>)this).GetEnumerator();
        }
    }
}
