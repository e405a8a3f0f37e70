/*
 * Produces BlockEncoder2's encoded blocks lazily, one per MoveNext. The first call resets the
 * owner's n to a new array of HashUtil.HashBits ints and opens the strings from t.mlt(). Each call
 * then wraps the next string in a MatrixChain and yields the owner's d result for its Forward and
 * Inverse values and a running index. The state field records progress: 0 not started, -3 string
 * enumerator open, 1 suspended after a block, -1 running or done, -2 disposed.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed partial class BlockEncoder2
{
    private sealed class EncodedBlockEnumerator : IEnumerable<byte[]>, IEnumerator<byte[]>
    {
        internal BlockEncoder2 owner;
        private int state;
        private readonly int initialThreadId;
        private byte[] current;
        private int index;
        private IEnumerator<string> items;

        public EncodedBlockEnumerator(int state)
        {
            this.state = state;
            this.initialThreadId = Environment.CurrentManagedThreadId;
        }

        void IDisposable.Dispose()
        {
            // Only states -3 and 1 hold an open string enumerator, so only they need it disposed.
            if (state == -3 || state == 1)
            {
                Finish();
            }

            items = null;
            state = -2;
        }

        bool IEnumerator.MoveNext()
        {
            // Any exception disposes the open string enumerator before it is rethrown.
            try
            {
                BlockEncoder2 encoder = owner;
                switch (state)
                {
                    case 0:
                        state = -1;
                        encoder.n = new int[HashUtil.HashBits];
                        index = 1;
                        items = encoder.t.mlt().GetEnumerator();
                        state = -3;
                        break;
                    case 1:
                        state = -3;
                        break;
                    default:
                        return false;
                }

                if (items.MoveNext())
                {
                    MatrixChain chain = new MatrixChain(items.Current, BlockEncoder2.c, string.Empty);
                    // The index starts at 1, so the first block gets 1, the second 2, and so on.
                    current = encoder.d(chain.Forward(), chain.Inverse(), index++);
                    state = 1;
                    return true;
                }

                Finish();
                items = null;
                return false;
            }
            catch
            {
                ((IDisposable)this).Dispose();
                throw;
            }
        }

        private void Finish()
        {
            state = -1;
            if (items != null)
            {
                items.Dispose();
            }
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
            EncodedBlockEnumerator enumerator;
            // The object serves as its own first enumerator only on the creating thread and before
            // any use; otherwise a new one with the same owner is returned, so two loops keep
            // separate positions.
            if (state == -2 && initialThreadId == Environment.CurrentManagedThreadId)
            {
                state = 0;
                enumerator = this;
            }
            else
            {
                enumerator = new EncodedBlockEnumerator(0);
                enumerator.owner = owner;
            }

            return enumerator;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable<byte[]>)this).GetEnumerator();
        }
    }
}
