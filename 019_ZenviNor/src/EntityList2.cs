/*
 * Presents a fixed-size, read-only IList<Variant2> over a disposable int buffer in which each
 * logical item takes two consecutive ints. Count and IsReadOnly answer, and every other IList
 * member shown throws NotSupportedException. CopyRange moves raw int pairs between two lists, and
 * IndexedItem writes value changes back into the second int of its pair. Disposing the list
 * disposes the buffer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZenviNor;

internal sealed partial class EntityList2 : DisposableObject, IList<Variant2>
{
    /// <summary>
    /// Number of logical items, fixed at construction; the buffer holds twice this many ints.
    /// </summary>
    private readonly int count;

    private readonly PixelBuffer8<int> items;

    public int Count
    {
        get
        {
            return count;
        }
    }

    public bool IsReadOnly
    {
        get
        {
            return true;
        }
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public IEnumerator<Variant2> GetEnumerator()
    {
        throw new NotSupportedException();
    }

    public void Add(Variant2 item)
    {
        throw new NotSupportedException();
    }

    public void Clear()
    {
        throw new NotSupportedException();
    }

    public bool Contains(Variant2 item)
    {
        throw new NotSupportedException();
    }

    public void CopyTo(Variant2[] array, int arrayIndex)
    {
        throw new NotSupportedException();
    }

    public bool Remove(Variant2 item)
    {
        throw new NotSupportedException();
    }

    public int IndexOf(Variant2 item)
    {
        throw new NotSupportedException();
    }

    public void Insert(int index, Variant2 item)
    {
        throw new NotSupportedException();
    }

    public void RemoveAt(int index)
    {
        throw new NotSupportedException();
    }

    public static void CopyRange(EntityList2 source, int sourceIndex, EntityList2 destination, int destinationIndex, int length)
    {
        // Indices and length are doubled, and widened to long first, because each item is two
        // ints. For example, copying 3 items from index 5 moves ints 10 through 15 to the
        // destination, starting at int destinationIndex*2.
        MemoryUtility.CopyList<int>(source.items, (long)sourceIndex * 2, destination.items, (long)destinationIndex * 2, (long)length * 2);
    }

    protected override void ReleaseManagedResources()
    {
        // Releases the int buffer before the base class runs its own cleanup.
        items.Dispose();
        base.ReleaseManagedResources();
    }

    /// <summary>
    /// A Variant2 bound to one pair in the shared storage. Setting its value updates both the base
    /// value and storage[index*2+1]; for example, index 4 writes storage[9]. The first int of the
    /// pair is never touched.
    /// </summary>
    private sealed class IndexedItem : Variant2
    {
        private readonly IList<int> storage;

        private readonly int index;

        public IndexedItem(byte type, short code, int value, IList<int> storage, int index) : base(type, code, value)
        {
            this.storage = storage;
            this.index = index;
        }

        public override int GetValue()
        {
            // Returns the base value, not a fresh read from storage, so later direct writes to
            // storage are not seen here.
            return base.GetValue();
        }

        public override void SetValue(int value)
        {
            base.SetValue(value);
            storage[index * 2 + 1] = value;
        }
    }
}
