/*
 * Keeps a list of T serialized into a stream as a singly linked chain. Only the item offsets are
 * held in memory, and each read deserializes the item from the stream. The block starts with an
 * Int64 end offset and an Int64 head link. Each item is an Int64 link followed by its
 * ObjectSerializer data, and its recorded position is just after its link, so every link sits at
 * position - 8. A link holds the next item's position, and the chain ends at a position whose link
 * is 0. Edits rewrite links in place and append new items at the stream end, and removed bytes
 * stay where they are.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class BinaryStreamList<T> : IList<T>
{
    private readonly List<long> itemPositions;
    private readonly BinaryReader reader;
    private readonly long startPosition;
    private readonly long endPosition;
    private readonly BufferPool2 bufferPool;

    private BinaryStreamList(BinaryReader source)
    {
        Stream stream = source.BaseStream;
        startPosition = stream.Position;
        endPosition = source.ReadInt64();
        itemPositions = new List<long>();
        reader = source;
        long next;
        // Walks the links from the head. A position counts as an item only while the link 8 bytes
        // before it is positive, so the final position, whose link is 0, is not added.
        for (long position = source.ReadInt64(); position > 0; position = next)
        {
            stream.Position = position - 8;

            // reference to the next item
            next = source.ReadInt64();
            if (next <= 0)
            {
                break;
            }

            itemPositions.Add(position);
        }

        stream.Position = endPosition;
    }

    /// <summary>
    /// pointer always holds the offset of the link that must receive the next item's position,
    /// starting with the head link.
    /// </summary>
    private BinaryStreamList(IList<T> items, BinaryWriter writer, BufferPool2 pool)
    {
        var count = items.Count;

        bufferPool = pool;
        itemPositions = new List<long>();
        var stream = writer.BaseStream;
        startPosition = stream.Position;
        reader = new BinaryReader(stream);

        writer.Write(0L); // total size of all items
        var pointer = stream.Position;
        writer.Write(0L);

        // nothing to do
        if (count <= 0)
        {
            // but still have to write "total size"
            endPosition = stream.Position;
            // With no items, the head link stays 0 and the end offset is startPosition + 16.
            stream.Position = startPosition;
            writer.Write(endPosition);
            stream.Position = endPosition;
            return;
        }

        var t = typeof(T);

        for (int i = 0; i < count; i++)
        {
            // Trace with startPosition 0: the header fills 0 to 15, and the first link goes at 16
            // with item position 24. If the data ends at 40, link 16 gets 48, and after the last
            // item the slot at 40 gets 0.
            var newItemLoc = stream.Position + 8;
            stream.Position = pointer;
            writer.Write(newItemLoc);

            // item contains reference to next one
            pointer = newItemLoc - 8;
            stream.Position = pointer;
            writer.Write(0L); // clear reference to next item
            ObjectSerializer.WriteObject(items[i], t, writer);

            // set reference for this item
            var nextItem = stream.Position + 8;
            stream.Position = newItemLoc - 8;
            writer.Write(nextItem);
            stream.Position = nextItem - 8;
            itemPositions.Add(newItemLoc);
        }

        // write empty reference at the end
        writer.Write(0L);

        // save total size
        endPosition = stream.Position;
        stream.Position = startPosition;
        writer.Write(endPosition);

        // restore stream's position
        stream.Position = endPosition;
    }

    public int Count => itemPositions.Count;

    public bool IsReadOnly => !reader.BaseStream.CanWrite;

    private long GetPosition()
    {
        return reader.BaseStream.Position;
    }

    private void Seek(long position)
    {
        reader.BaseStream.Seek(position, SeekOrigin.Begin);
    }

    public T this[int index]
    {
        get
        {
            long position = itemPositions[index];

            // lets do short trick to restore position...
            var pos = reader.BaseStream.Position;
            // Restores the stream position after the read, so reading leaves the stream where it
            // was.
            Seek(position);
            try
            {
                return (T)ObjectSerializer.ReadObject(typeof(T), reader, bufferPool);
            }
            finally
            {
                Seek(pos);
            }
        }
        set
        {
            // For the last index, RemoveAt lowers Count, so Insert falls through to Add and the
            // new item stays last.
            RemoveAt(index);
            Insert(index, value);
        }
    }

    public static IList<T> ReadFrom(BinaryReader source)
    {
        return new BinaryStreamList<T>(source);
    }

    public static IList<T> CreateFrom(IList<T> items, BinaryWriter writer, BufferPool2 pool)
    {
        return new BinaryStreamList<T>(items, writer, pool);
    }

    public System.Collections.Generic.IEnumerator<T> GetEnumerator()
    {
        var total = Count;
        // Every element comes through GetItem and the indexer, so enumerating deserializes each
        // item from the stream.
        return SequenceFactory.CreateRange(0, total).bhhd<T>(GetItem).GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public bool Contains(T item)
    {
        foreach (var o in this)
        {
            if (object.Equals(o, item))
            {
                return true;
            }
        }

        return false;
    }

    public void CopyTo(T[] array, int arrayIndex)
    {
        // For example, a 5-slot array at index 3 has room for only 2 items, so this throws.
        if (array.Length - arrayIndex < Count)
        {
            throw new ArgumentOutOfRangeException("Please, use array with bigger size to copy to");
        }

        foreach (var o in this)
        {
            array[arrayIndex++] = o;
        }
    }

    public int IndexOf(T item)
    {
        int i = 0;
        foreach (var o in this)
        {
            if (object.Equals(o, item))
            {
                return i;
            }

            i++;
        }

        return -1;
    }

    public void Add(T item)
    {
        var stream = reader.BaseStream;
        var bw = new BinaryWriter(reader.BaseStream);
        var c = Count;
        // The new link goes at stream.Length, and the item position is 8 past it. The previous
        // last item's link, or the head when the list is empty, is redirected to the new item, and
        // a 0 link after the data ends the chain.
        long position = stream.Length + 8;

        // there is at least one item in the list
        if (c > 0)
        {
            long p = itemPositions[c - 1];

            // go to reference position in previous item
            Seek(p - 8);
        }
        else
        {
            Seek(startPosition + 8);
        }

        bw.Write(position);

        Seek(position - 8);
        bw.Write(0L);
        ObjectSerializer.WriteObject(item, typeof(T), bw);
        bw.Write(0L);

        // save final position
        long finalPosition = GetPosition();

        // The new item's link points just past that 0, so the walk reads 0 there and stops.
        Seek(position - 8);
        bw.Write(finalPosition);
        Seek(finalPosition);

        itemPositions.Add(position);
    }

    public void Clear()
    {
        long position;
        BinaryWriter binaryWriter = new BinaryWriter(reader.BaseStream);
        position = GetPosition();
        // Zeroing the head link empties the chain for later reads; the item bytes remain, and the
        // caller's position is restored.
        Seek(startPosition + 8);
        binaryWriter.Write(0L);
        Seek(position);
        itemPositions.Clear();
    }

    public void Insert(int index, T item)
    {
        // An index out of range, including Count, appends instead of throwing.
        if (index < 0 || index >= Count)
        {
            Add(item);
            return;
        }

        var stream = reader.BaseStream;
        var bw = new BinaryWriter(reader.BaseStream);

        // where to write
        long position = stream.Length + 8;

        // should be always +more than 0 as Count != 0 and index is not 0
        // so there is at least 1 item in the list
        if (index > 0)
        {
            // seek to reference of previous item
            long pos = itemPositions[index - 1];
            Seek(pos - 8);
        }
        else
        {
            // Seek to reference of list
            stream.Position = startPosition + 8;
        }

        // The new item's link takes the displaced item's position, so the chain runs through the
        // new item to the old one.
        long oldPos = itemPositions[index];
        bw.Write(position);

        Seek(position - 8);
        bw.Write(oldPos);
        ObjectSerializer.WriteObject(item, typeof(T), bw);

        // do not write 0L and do not write final position to last list item
        itemPositions.Insert(index, position);
    }

    public bool Remove(T item)
    {
        int index = IndexOf(item);
        if (index < 0)
        {
            return false;
        }

        RemoveAt(index);
        return true;
    }

    public void RemoveAt(int index)
    {
        if (index < 0 || index >= Count)
        {
            throw new ArgumentOutOfRangeException();
        }

        var bw = new BinaryWriter(reader.BaseStream);

        // seek to below item reference
        Seek(itemPositions[index] - 8);
        // Copies the removed item's link into its predecessor's link, or into the head, which
        // bypasses the item.
        long nextItemRef = reader.ReadInt64();

        if (index > 0)
        {
            // link to previous
            Seek(itemPositions[index - 1] - 8);
        }
        else
        {
            // link to root
            Seek(startPosition + 8);
        }

        bw.Write(nextItemRef);

        itemPositions.RemoveAt(index);
    }

    private T GetItem(int index)
    {
        return this[index];
    }
}
