/*
 * Stores a fixed number of DrawingState2 entries in three shared buffers. Each entry owns a
 * fixed-width slot of 25 bytes, 4 ints and 17 MotionVector values. Indexing returns a lightweight
 * EntryView that reads and writes the buffers at that slot's offsets instead of holding its own
 * data. CopyRange moves entries between plain arrays and packed lists, and copies raw slots when
 * both sides are packed. Apart from Count, IsReadOnly and the indexer, every IList member throws
 * NotSupportedException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SelneNo;

/// <summary>
/// Read-only list of entries packed into shared buffers.
/// </summary>
internal sealed partial class PackedEntryList : DisposableObject, IList<DrawingState2>
{
    private readonly int count;
    /// <summary>
    /// The per-entry strides into these buffers are 25, 4 and 17 elements respectively. EntryView
    /// and CopyRange both multiply the entry index by these same numbers, so any change must be
    /// made in both places.
    /// </summary>
    private readonly RasterBuffer2<byte> byteData;
    private readonly RasterBuffer2<int> intData;
    private readonly RasterBuffer2<MotionVector> vectorData;

    public int Count
    {
        get
        {
            return this.count;
        }
    }

    public bool IsReadOnly
    {
        get
        {
            return true;
        }
    }

    public DrawingState2 this[int index]
    {
        get
        {
            // Each read creates a new view bound to this list and index. Two reads of the same
            // index give different objects over the same slot, so a change made through one is
            // seen by the other.
            return new EntryView(this, index);
        }

        set
        {
            this.SetEntry(index, value);
        }
    }

    /// <summary>
    /// Copies a range of entries between arrays and packed lists.
    /// </summary>
    public static void CopyRange(IList<DrawingState2> source, int sourceIndex, IList<DrawingState2> destination, int destinationIndex, int length)
    {
        // Picks one of four paths depending on which sides are DrawingState2 arrays. Any side that
        // is not an array is cast to PackedEntryList, so another IList type fails with
        // InvalidCastException.
        DrawingState2[] sourceArray = source as DrawingState2[];
        DrawingState2[] destinationArray = destination as DrawingState2[];
        if (sourceArray != null && destinationArray != null)
        {
            Array.Copy(sourceArray, sourceIndex, destinationArray, destinationIndex, length);
            return;
        }

        if (sourceArray != null)
        {
            PackedEntryList packedDestination = (PackedEntryList)destination;
            while (length-- > 0)
            {
                // Array to packed: each element is stored through the indexer setter, one at a
                // time.
                packedDestination[destinationIndex++] = sourceArray[sourceIndex++];
            }

            return;
        }

        if (destinationArray != null)
        {
            PackedEntryList packedSource = (PackedEntryList)source;
            while (length-- > 0)
            {
                // Packed to array: stores a new DrawingState2 built from each view rather than the
                // EntryView itself, so the array holds no EntryView bound to this list.
                destinationArray[destinationIndex++] = new DrawingState2(packedSource[sourceIndex++]);
            }

            return;
        }

        PackedEntryList fromList = (PackedEntryList)source;
        PackedEntryList toList = (PackedEntryList)destination;
        // Packed to packed: copies whole slots in each buffer. For sourceIndex 2 and length 3 that
        // is bytes 50..124, ints 8..19 and vectors 34..84 of the source.
        ArrayCopier.CopyList<byte>(fromList.byteData, sourceIndex * 25, toList.byteData, destinationIndex * 25, length * 25);
        ArrayCopier.CopyList<int>(fromList.intData, sourceIndex * 4, toList.intData, destinationIndex * 4, length * 4);
        ArrayCopier.CopyList<MotionVector>(fromList.vectorData, sourceIndex * 17, toList.vectorData, destinationIndex * 17, length * 17);
    }

    protected override void ReleaseManagedResources()
    {
        // Frees the three shared buffers before the base cleanup. Every EntryView handed out reads
        // these buffers through its owner reference.
        this.byteData.Dispose();
        this.intData.Dispose();
        this.vectorData.Dispose();
        base.ReleaseManagedResources();
    }

    public bool Remove(DrawingState2 item)
    {
        throw new NotSupportedException();
    }

    public int IndexOf(DrawingState2 item)
    {
        throw new NotSupportedException();
    }

    public void Insert(int index, DrawingState2 item)
    {
        throw new NotSupportedException();
    }

    public void RemoveAt(int index)
    {
        throw new NotSupportedException();
    }

    public IEnumerator<DrawingState2> GetEnumerator()
    {
        throw new NotSupportedException();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        throw new NotSupportedException();
    }

    public void Add(DrawingState2 item)
    {
        throw new NotSupportedException();
    }

    public void Clear()
    {
        throw new NotSupportedException();
    }

    public bool Contains(DrawingState2 item)
    {
        throw new NotSupportedException();
    }

    public void CopyTo(DrawingState2[] array, int arrayIndex)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// View of a single entry inside the packed buffers.
    /// </summary>
    private sealed class EntryView : DrawingState2
    {
        private readonly PackedEntryList owner;
        private readonly int byteOffset;
        private readonly int intOffset;
        private readonly int vectorOffset;

        /// <summary>
        /// Offsets are computed once from the index. For example, index 3 gives byte offset 75, int
        /// offset 12 and vector offset 51.
        /// </summary>
        public EntryView(PackedEntryList owner, int index)
        {
            this.owner = owner;
            this.byteOffset = index * 25;
            this.intOffset = index * 4;
            this.vectorOffset = index * 17;
        }

        public override byte[] GetTable()
        {
            // Returns the first 16 bytes of the slot in a fresh array, so editing the result
            // leaves the packed data unchanged.
            byte[] table = new byte[16];
            ArrayCopier.CopyList<byte>(this.owner.byteData, this.byteOffset, table, 0L, 16L);
            return table;
        }

        public override byte[] GetShortTable()
        {
            byte[] table = new byte[4];
            // The short table is bytes 16..19 of the slot, directly after the 16-byte table.
            ArrayCopier.CopyList<byte>(this.owner.byteData, this.byteOffset + 16, table, 0L, 4L);
            return table;
        }

        public override MotionVector[] GetPathCache()
        {
            MotionVector[] vectors = new MotionVector[16];
            // Element 0 of the vector slot is skipped; the path cache is elements 1..16.
            ArrayCopier.CopyList<MotionVector>(this.owner.vectorData, this.vectorOffset + 1, vectors, 0L, 16L);
            return vectors;
        }

        public override void CopyShortTableFrom(DrawingState2 other)
        {
            // Writes straight into the shared byte buffer, unlike the getters, which return
            // copies.
            ArrayCopier.CopyList<byte>(other.GetShortTable(), 0L, this.owner.byteData, this.byteOffset + 16, 4L);
        }

        public override void FillShortTable(int value)
        {
            byte[] buffer = new byte[4];
            // Encodes value into a 4-byte scratch buffer and copies it over bytes 16..19, so a
            // later GetShortTable returns those 4 bytes.
            BinaryHelpers2.WriteBigEndianInt32(buffer, value, 0);
            ArrayCopier.CopyList<byte>(buffer, 0L, this.owner.byteData, this.byteOffset + 16, 4L);
        }
    }
}
