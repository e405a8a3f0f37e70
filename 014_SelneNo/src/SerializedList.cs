/*
 * Exposes a list of T0 stored in a stream as a chain of serialized items, deserializing an item
 * each time it is read. At listStart the stream holds the list end offset and then a head slot
 * with the first item's data offset, or 0 when empty; each item is preceded by an 8-byte slot
 * holding the data offset of the next item, and a slot holding 0 ends the chain. The offsets field
 * caches every item's data offset in list order. Edits relink slots in place and append new items
 * at the end of the stream, so removed or cleared items stay in the stream unreferenced.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

internal sealed class SerializedList<T0> : IList<T0>
{
    private readonly List<long> offsets; // offsets
    private readonly BinaryReader reader; // reader
    private readonly long listStart; // listOffsetBegin
    private readonly long listEnd; // listOffsetEnd
    private readonly MemoryTracker memoryTracker;

    /// <summary>
    /// Walks the chain from the head slot, keeping each data offset whose preceding slot is
    /// positive, then leaves the stream at the stored list end so the caller can read whatever
    /// follows.
    /// </summary>
    private SerializedList(BinaryReader a)
    {
        var b = a.BaseStream;
        listStart = b.Position;
        listEnd = a.ReadInt64();
        offsets = new List<long>();
        reader = a;
        {
            long c = a.ReadInt64();
            while (c > 0)
            {
                b.Position = c - 8L;
                long num2 = a.ReadInt64();
                if (num2 <= 0L)
                {
                    break;
                }

                offsets.Add(c);
                c = num2;
            }
        }

        b.Position = listEnd;
    }

    private SerializedList(IList<T0> items, BinaryWriter writer, MemoryTracker tracker)
    {
        int count = items.Count;
        memoryTracker = tracker;
        offsets = new List<long>();
        var fs = writer.BaseStream;
        listStart = writer.BaseStream.Position;
        reader = new BinaryReader(fs);
        // Placeholder for the list end offset, filled in once the items are written.
        writer.Write(0L);
        var num2 = fs.Position;
        // Head slot; it stays 0 for an empty list, which makes listEnd equal listStart + 16.
        writer.Write(0L);
        if (count > 0)
        {
            long num3;
            var type = typeof(T0);
            for (int i = 0; i < count; i++)
            {
                // With the stream at position p, the item's data offset is p + 8 and that value
                // goes into the previous slot; the item's own slot is zeroed, the item serialized,
                // and the slot then set to the item's end plus 8, where the next item's data will
                // start.
                num3 = fs.Position + 8L;
                fs.Position = num2;
                writer.Write(num3);
                num2 = num3 - 8L;
                fs.Position = num2;
                writer.Write(0L);
                offsets.Add(num3);
                TypedObjectSerializer.Serialize(items[i], type, writer);
                long num5 = fs.Position + 8L;
                fs.Position = num3 - 8L;
                writer.Write(num5);
                fs.Position = num5 - 8L;
            }

            // A zero slot after the last item ends the chain: the last item's slot points just
            // past it, and the reader stops because the slot before that offset holds 0.
            writer.Write(0L);
        }

        // listEnd is written into the placeholder, and the stream is left at the end of the list.
        listEnd = fs.Position;
        fs.Position = listStart;
        writer.Write(listEnd);
        fs.Position = listEnd;
    }

    public int Count
    {
        get
        {
            return this.offsets.Count;
        }
    }

    public bool IsReadOnly
    {
        get
        {
            // Writable only when the underlying stream can be written.
            return !this.reader.BaseStream.CanWrite;
        }
    }

    private long GetPosition()
    {
        return this.reader.BaseStream.Position;
    }

    private void SeekTo(long a)
    {
        reader.BaseStream.Seek(a, SeekOrigin.Begin);
    }

    public T0 this[int a]
    {
        get
        {
            long num = this.offsets[a];
            // The position is saved and restored in finally, so reading an item leaves the stream
            // where it was even when deserializing throws.
            long position = this.reader.BaseStream.Position;
            this.SeekTo(num);
            T0 result;
            try
            {
                result = (T0)((object)TypedObjectSerializer.Deserialize(typeof(T0), this.reader, this.memoryTracker));
            }
            finally
            {
                this.SeekTo(position);
            }

            return result;
        }
        set
        {
            // The old item is unlinked and the new one linked at the same index; at the last index
            // Insert's range check passes it to Add, which appends, so it ends up last again.
            RemoveAt(a);
            Insert(a, value);
        }
    }

    public static IList<T0> Open(BinaryReader a)
    {
        return new SerializedList<T0>(a);
    }

    public static IList<T0> Create(IList<T0> a, BinaryWriter b, MemoryTracker c)
    {
        return new SerializedList<T0>(a, b, c);
    }

    public IEnumerator<T0> GetEnumerator()
    {
        // Count is taken once, and each element is deserialized only when the enumerator reaches
        // it through GetItem and the indexer.
        int count = this.Count;
        IEnumerable<int> enumerable = GenericCollectionFactory.CreateIntRange(0, count);
        return enumerable.SelectItems<T0>(new Selector<int, T0>(this.GetItem)).GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public bool Contains(T0 item)
    {
        using (var enumerator = GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                // Each comparison deserializes an item and uses object.Equals, so reference types
                // without their own Equals compare by reference.
                if (object.Equals(enumerator.Current, item))
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <inheritdoc />
    public void CopyTo(T0[] array, int index)
    {
        // Checks space before copying: an array of 5 with index 3 leaves 2 places, so a Count of 3
        // throws.
        if (array.Length - index < this.Count)
        {
            throw new ArgumentOutOfRangeException(StringTable.GetString(1522911507));
        }

        foreach (var z in this)
        {
            array[index++] = z;
        }
    }

    public int IndexOf(T0 item)
    {
        int num = 0;
        using (var enumerator = GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                if (object.Equals(enumerator.Current, item))
                {
                    return num;
                }

                ++num;
            }
        }

        return -1;
    }

    public void Add(T0 item)
    {
        var fileStream = reader.BaseStream;
        var writer = new BinaryWriter(this.reader.BaseStream);
        var count = this.Count;
        // The new item goes at the end of the stream, its data starting 8 bytes past the current
        // length, after its own slot.
        var sOffset = fileStream.Length + 8L;
        // The predecessor slot is the last item's slot, or the head slot when the list is empty.
        if (count > 0)
        {
            var offset = this.offsets[count - 1];
            SeekTo(offset - 8L);
        }
        else
        {
            SeekTo(listStart + 8L);
        }

        writer.Write(sOffset);
        SeekTo(sOffset - 8L);
        writer.Write(0L);
        TypedObjectSerializer.Serialize(item, typeof(T0), writer);
        // Ends the chain with a zero slot and points the new item's slot just past it, the same
        // layout the writing constructor produces.
        writer.Write(0L);
        var position = this.GetPosition();
        this.SeekTo(sOffset - 8L);
        writer.Write(position);
        this.SeekTo(position);
        this.offsets.Add(sOffset);
    }

    public void Clear()
    {
        var writer = new BinaryWriter(this.reader.BaseStream);
        var position = this.GetPosition();
        // Zeroing the head slot empties the chain; the item bytes stay in the stream.
        this.SeekTo(this.listStart + 8L);
        writer.Write(0L);
        this.SeekTo(position);
        this.offsets.Clear();
    }

    public void Insert(int index, T0 item)
    {
        // Any index outside 0 to Count - 1, including Count itself and negative values, appends
        // instead.
        if (index < 0 || index >= this.Count)
        {
            this.Add(item);
            return;
        }

        var fileStream = reader.BaseStream;
        var num2 = new BinaryWriter(this.reader.BaseStream);
        var sOffset = fileStream.Length + 8L;
        long offset;
        if (index > 0)
        {
            offset = this.offsets[index - 1];
            this.SeekTo(offset - 8L);
        }
        else
        {
            fileStream.Position = this.listStart + 8L;
        }

        // The predecessor slot is pointed at the new item, and the new item's slot holds the
        // offset of the item it displaces, so the chain runs on through it without a terminator.
        long num5 = this.offsets[index];
        num2.Write(sOffset);
        this.SeekTo(sOffset - 8L);
        num2.Write(num5);
        TypedObjectSerializer.Serialize(item, typeof(T0), num2);
        this.offsets.Insert(index, sOffset);
    }

    public bool Remove(T0 item)
    {
        int num = this.IndexOf(item);
        if (num < 0)
        {
            return false;
        }

        this.RemoveAt(num);
        return true;
    }

    public void RemoveAt(int index)
    {
        if (index < 0 || index >= this.Count)
        {
            throw new ArgumentOutOfRangeException();
        }

        var num = new BinaryWriter(this.reader.BaseStream);
        // Reads the removed item's next link and writes it into the predecessor's slot, or the
        // head slot for index 0, so the chain skips the item.
        this.SeekTo(this.offsets[index] - 8L);
        long position = this.reader.ReadInt64();
        if (index > 0)
        {
            this.SeekTo(this.offsets[index - 1] - 8L);
        }
        else
        {
            this.SeekTo(listStart + 8L);
        }

        num.Write(position);
        this.offsets.RemoveAt(index);
    }

    private T0 GetItem(int a)
    {
        return this[a];
    }
}
