/*
 * Exposes fixed-size records packed into three parallel buffers as a read-only IList of
 * DecoderState. Record i takes 25 bytes of headerData, 4 ints of indexData and 17 entries of
 * entryData, each at i times its stride. The indexer returns a RecordView that reads and writes
 * those slots directly, so changes to a view reach the shared buffers. CopyRange moves records
 * between any mix of arrays and these lists. Disposal releases all three buffers.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed partial class PackedRecordList : ZenviNor.DisposableObject, System.Collections.Generic.IList<DecoderState>, System.Collections.Generic.ICollection<DecoderState>, System.Collections.Generic.IEnumerable<DecoderState>, System.Collections.IEnumerable
{
    /// <summary>
    /// Count comes only from this field, which nothing shown here changes.
    /// </summary>
    private readonly int recordCount;

    private readonly PixelBuffer8<byte> headerData;

    private readonly PixelBuffer8<int> indexData;

    private readonly PixelBuffer8<Dimensions7> entryData;

    public int Count => recordCount;

    public bool IsReadOnly => true;

    public DecoderState this[int index]
    {
        get
        {
            // Every read creates a new view object, so two reads of the same index give separate
            // objects backed by the same storage.
            return new RecordView(this, index);
        }
        set
        {
            fkvg(index, value);
        }
    }

    /// <summary>
    /// Casts any argument that isn't a DecoderState[] to PackedRecordList, so other IList types
    /// throw InvalidCastException. Only the list-to-list case copies raw buffers.
    /// </summary>
    public static void CopyRange(IList<DecoderState> sourceArray, int sourceIndex, IList<DecoderState> destinationArray, int destinationIndex, int length)
    {
        DecoderState[] array = sourceArray as DecoderState[];
        DecoderState[] array2 = destinationArray as DecoderState[];
        if (array != null && array2 != null)
        {
            Array.Copy(array, sourceIndex, array2, destinationIndex, length);
            return;
        }

        if (array != null)
        {
            PackedRecordList destinationArray2 = (PackedRecordList)destinationArray;
            while (length-- > 0)
            {
                // Copying from an array into a list goes through the indexer setter one record at
                // a time.
                destinationArray2[destinationIndex++] = array[sourceIndex++];
            }

            return;
        }

        if (array2 != null)
        {
            PackedRecordList sourceList = (PackedRecordList)sourceArray;
            while (length-- > 0)
            {
                // Copying from a list into an array stores a new DecoderState built from each
                // view, so the array holds no RecordView instances.
                array2[destinationIndex++] = new DecoderState(sourceList[sourceIndex++]);
            }

            return;
        }

        PackedRecordList source = (PackedRecordList)sourceArray;
        PackedRecordList destination = (PackedRecordList)destinationArray;
        // Between two lists, the three buffers are block-copied at their strides. For example,
        // sourceIndex 2 and length 3 copy header bytes 50 through 124.
        MemoryUtility.CopyList(source.headerData, sourceIndex * 25, destination.headerData, destinationIndex * 25, length * 25);
        MemoryUtility.CopyList(source.indexData, sourceIndex * 4, destination.indexData, destinationIndex * 4, length * 4);
        MemoryUtility.CopyList(source.entryData, sourceIndex * 17, destination.entryData, destinationIndex * 17, length * 17);
    }

    /// <summary>
    /// All three buffers are disposed before the base class releases its own resources.
    /// </summary>
    protected override void ReleaseManagedResources()
    {
        headerData.Dispose();
        indexData.Dispose();
        entryData.Dispose();
        base.ReleaseManagedResources();
    }

    /// <summary>
    /// Remove, IndexOf, Insert, RemoveAt, both GetEnumerator methods, Add, Clear, Contains and
    /// CopyTo all throw NotSupportedException, so a foreach over this list fails too.
    /// </summary>
    public bool Remove(DecoderState item)
    {
        throw new NotSupportedException();
    }

    public int IndexOf(DecoderState item)
    {
        throw new NotSupportedException();
    }

    public void Insert(int index, DecoderState item)
    {
        throw new NotSupportedException();
    }

    public void RemoveAt(int index)
    {
        throw new NotSupportedException();
    }

    public IEnumerator<DecoderState> GetEnumerator()
    {
        throw new NotSupportedException();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        throw new NotSupportedException();
    }

    public void Add(DecoderState item)
    {
        throw new NotSupportedException();
    }

    public void Clear()
    {
        throw new NotSupportedException();
    }

    public bool Contains(DecoderState item)
    {
        throw new NotSupportedException();
    }

    public void CopyTo(DecoderState[] array, int arrayIndex)
    {
        throw new NotSupportedException();
    }

    private sealed partial class RecordView : DecoderState
    {
        private readonly PackedRecordList owner;

        private readonly int headerOffset;

        private readonly int indexOffset;

        private readonly int entryOffset;

        public RecordView(PackedRecordList target, int index)
        {
            owner = target;
            // The offsets are fixed when the view is created, and the view holds no record data of
            // its own.
            headerOffset = index * 25;
            indexOffset = index * 4;
            entryOffset = index * 17;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public override byte[] __n2746839fc8acab691b8bc58d()
        {
            // The first 16 bytes of the record's 25-byte header slot.
            byte[] result = new byte[16];
            MemoryUtility.CopyList(owner.headerData, headerOffset, result, 0, 16);
            return result;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public override byte[] GetHeaderBytes()
        {
            byte[] result = new byte[4];
            // Bytes 16 to 19 of the header slot; FillHeader and the copy method below write the
            // same four bytes.
            MemoryUtility.CopyList(owner.headerData, headerOffset + 16, result, 0, 4);
            return result;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public override Dimensions7[] GetEntries()
        {
            Dimensions7[] result = new Dimensions7[16];
            // The 16 entries after the first one in the record's 17-entry slot; the first entry is
            // skipped.
            MemoryUtility.CopyList(owner.entryData, entryOffset + 1, result, 0, 16);
            return result;
        }

        public override void __n60e41414cada64e6f1ce70bb(DecoderState other)
        {
            // Copies the other state's four header bytes into this record's bytes 16 to 19.
            MemoryUtility.CopyList(other.GetHeaderBytes(), 0, owner.headerData, headerOffset + 16, 4);
        }

        public override void FillHeader(int value)
        {
            byte[] array = new byte[4];
            // Writes value through EndianBitConverter into four bytes and copies them over header
            // bytes 16 to 19.
            EndianBitConverter.WriteInt32(array, value, 0);
            MemoryUtility.CopyList(array, 0, owner.headerData, headerOffset + 16, 4);
        }
    }
}
