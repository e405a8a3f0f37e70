/*
 * Stores EncoderState2 records packed into three BufferedList buffers instead of as separate
 * objects. Record i owns 25 bytes starting at i*25, 4 ints at i*4 and 17 IndexPair values at i*17.
 * The indexer's getter does not return a stored object; it builds a fresh PackedRecordView that
 * reads the buffers when its properties are used, while the setter goes through SetAt. CopyRange
 * moves ranges between plain EncoderState2 arrays and packed lists. Disposing the list disposes
 * all three buffers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SelneNo;

/// <summary>
/// Represents collection of <see cref="EncoderState2"/> structures.
/// </summary>
internal sealed partial class PackedRecordList : DisposableObject, IList<EncoderState2>
{
    /// <summary>
    /// Byte stride per record: a view reads bytes 0 to 15 of the record as FirstBlock and 16 to 19
    /// as ShortBlock, so record 3 starts at byte 75 and its ShortBlock sits at 91 to 94.
    /// </summary>
    private const int ByteStride = 25;
    /// <summary>
    /// Int stride per record; CopyRange moves these ints, but the view reads none of them.
    /// </summary>
    private const int IntStride = 4;
    /// <summary>
    /// Pair stride per record; Entries reads 16 pairs starting one past the record's base, so
    /// record 2 reads pairs 35 through 50.
    /// </summary>
    private const int PairStride = 17;

    private readonly int count;
    private readonly BufferedList<byte> byteData;
    private readonly BufferedList<int> intData;
    private readonly BufferedList<IndexPair> pairData;

    /// <summary>
    /// Gets the number of elements contained in the <see cref="PackedRecordList"/> .
    /// </summary>
    public int Count => this.count;

    public bool IsReadOnly => true;

    public EncoderState2 this[int index]
    {
        // Every read allocates a new view, so two reads of one index give distinct objects over
        // the same storage; the index is not checked here, only turned into offsets.
        get { return new PackedRecordView(this, index); }
        set { SetAt(index, value); }
    }

    /// <summary>
    /// Picks a copy path from the concrete types. Array to array uses Array.Copy. Array to packed
    /// assigns through the indexer, so SetAt runs for each element. Packed to array stores a new
    /// EncoderState2 built from each view. Any argument that is not an EncoderState2 array is cast
    /// to PackedRecordList, so any other IList implementation throws InvalidCastException.
    /// </summary>
    public static void CopyRange(IList<EncoderState2> fromCmxDataA, int srcIndex, IList<EncoderState2> toCmxDataA, int dstIndex, int count)
    {
        if (fromCmxDataA is EncoderState2[] && toCmxDataA is EncoderState2[])
        {
            Array.Copy((Array)fromCmxDataA, srcIndex, (Array)toCmxDataA, dstIndex, count);
        }

        else if (fromCmxDataA is EncoderState2[])
        {
            var b = (PackedRecordList)toCmxDataA;
            while (count-- > 0)
            {
                b[dstIndex++] = (fromCmxDataA as EncoderState2[])[srcIndex++];
            }
        }

        else if (toCmxDataA is EncoderState2[])
        {
            var b = (PackedRecordList)fromCmxDataA;
            while (count-- > 0)
            {
                (toCmxDataA as EncoderState2[])[dstIndex++] = new EncoderState2(b[srcIndex++]);
            }
        }
        else
        {
            var dstData = (PackedRecordList)toCmxDataA;
            var srcData = (PackedRecordList)fromCmxDataA;
            // Every offset and length is scaled by its stride; copying 2 records from index 1 to
            // index 4 moves bytes 25 to 74 onto 100 to 149.
            ArrayUtils.CopyElements<byte>(srcData.byteData, srcIndex * ByteStride, dstData.byteData, dstIndex * ByteStride, count * ByteStride);
            ArrayUtils.CopyElements<int>(srcData.intData, srcIndex * IntStride, dstData.intData, dstIndex * IntStride, count * IntStride);
            ArrayUtils.CopyElements<IndexPair>(srcData.pairData, srcIndex * PairStride, dstData.pairData, dstIndex * PairStride, count * PairStride);
        }
    }

    protected override void ReleaseManagedResources()
    {
        this.byteData.Dispose();
        this.intData.Dispose();
        this.pairData.Dispose();
        // The three buffers are released before the base class runs its own cleanup.
        base.ReleaseManagedResources();
    }

    /// <summary>
    /// Stores only the owner and three base offsets. Each property allocates a new array and copies
    /// its slice into it, so callers can change the returned arrays without touching the list.
    /// </summary>
    private sealed class PackedRecordView : EncoderState2
    {
        private readonly PackedRecordList owner;
        private readonly int byteOffset;
        private readonly int intOffset;
        private readonly int pairOffset;

        public PackedRecordView(PackedRecordList owner, int index)
        {
            this.owner = owner;
            this.byteOffset = index * ByteStride;
            this.intOffset = index * IntStride;
            this.pairOffset = index * PairStride;
        }

        /// <summary>
        /// Gets raw data
        /// </summary>
        public override byte[] FirstBlock
        {
            get
            {
                var result = new byte[16];
                ArrayUtils.CopyElements<byte>(this.owner.byteData, this.byteOffset, result, 0L, 16L);
                return result;
            }
        }

        /// <summary>
        /// Gets raw data
        /// </summary>
        public override byte[] ShortBlock
        {
            get
            {
                var result = new byte[4];
                ArrayUtils.CopyElements<byte>(this.owner.byteData, this.byteOffset + 16, result, 0L, 4L);
                return result;
            }
        }

        /// <summary>
        /// Gets raw data
        /// </summary>
        public override IndexPair[] Entries
        {
            get
            {
                var result = new IndexPair[16];
                ArrayUtils.CopyElements<IndexPair>(this.owner.pairData, this.pairOffset + 1, result, 0L, 16L);
                return result;
            }
        }

        public override void CopyShortBlock(EncoderState2 data)
        {
            // Writes straight into the shared byte buffer, so the change is seen by every view of
            // the same index and by later reads.
            ArrayUtils.CopyElements<byte>(data.ShortBlock, 0L, this.owner.byteData, this.byteOffset + 16, 4L);
        }
        
        public override void ResetShortBlock(int intensity)
        {
            // Encodes intensity into a temporary 4-byte buffer and copies it into the ShortBlock
            // slot, leaving the record's other 21 bytes as they were.
            var tmpData = new byte[4];
            ByteOrderConverter2.WriteInt32BigEndian(tmpData, intensity, 0);
            ArrayUtils.CopyElements<byte>(tmpData, 0L, this.owner.byteData, this.byteOffset + 16, 4L);
        }
    }
}
