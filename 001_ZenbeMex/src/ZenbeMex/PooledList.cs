/*
 * A list that starts in a 100-slot block taken from ItemProvider's pool and grows by copying into
 * plain arrays ten times larger. Lengths go 100, 1000, 10000, 100000 and 1000000; the next growth
 * would need 10000000 slots, which is over the limit, so it throws InvalidOperationException
 * instead. ToArray copies out the first count items, and Dispose releases the pooled block.
 */
using System.Diagnostics;

namespace ZenbeMex
{
    internal sealed class PooledList<T> : System.IDisposable
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly PixelList<T> pooled;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ArrayRange<T> buffer;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int count;

        public PooledList()
        {
            pooled = ItemProvider<T>.GetEmpty().GetItemAt(100);
            buffer = pooled.GetMemory().Slice(0, 100);
            count = 0;
        }

        public void Add(T item)
        {
            // When all slots are full, Grow runs before the write, so count always indexes a free
            // slot.
            if (count >= buffer.GetLength())
            {
                Grow();
            }
            ArraySlice<T> slice = buffer.GetSpan();
            slice[count++] = item;
        }

        public T[] ToArray()
        {
            T[] result = new T[count];
            // Only the first count slots hold added items, so only they are copied.
            buffer.Slice(0, result.Length).CopyTo((ArrayRange<T>)result);
            return result;
        }

        public void Dispose()
        {
            pooled.Dispose();
        }

        private void Grow()
        {
            int newLength = buffer.GetLength() * 10;
            if (newLength > 1000000)
            {
                throw new System.InvalidOperationException(string.Format(StringTable.Get(1246910145), 1000000));
            }
            T[] array = new T[newLength];
            // Existing items are copied to the front of the new array so their indexes stay the
            // same.
            buffer.CopyTo((ArrayRange<T>)array);
            buffer = (ArrayRange<T>)array;
        }
    }
}
