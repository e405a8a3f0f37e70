/*
 * Read-only IList<OperandValue> view over a RasterBuffer2<Int32> in which each entry takes two
 * consecutive Int32 slots. Count returns _count, and IsReadOnly is always true. GetEnumerator,
 * Add, Clear, Contains, CopyTo, Remove, IndexOf, Insert and RemoveAt all throw
 * NotSupportedException. CopyRange moves entries between two lists as raw slot ranges, and the
 * nested IndexedEntry writes a changed value back into the second slot of its entry. Disposing the
 * list disposes the buffer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SelneNo;

internal sealed partial class ReadOnlyEntryList : DisposableObject, IList<OperandValue>, ICollection<OperandValue>, IEnumerable<OperandValue>, IEnumerable
{
    private readonly Int32 _count;
    private readonly RasterBuffer2<Int32> _array;

    public Int32 Count
    {
        get
        {
            return _count;
        }
    }

    public bool IsReadOnly
    {
        get
        {
            return true;
        }
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public IEnumerator<OperandValue> GetEnumerator()
    {
        throw new NotSupportedException();
    }

    public void Add(OperandValue item)
    {
        throw new NotSupportedException();
    }

    public void Clear()
    {
        throw new NotSupportedException();
    }

    public bool Contains(OperandValue item)
    {
        throw new NotSupportedException();
    }

    public void CopyTo(OperandValue[] array, int arrayIndex)
    {
        throw new NotSupportedException();
    }

    public bool Remove(OperandValue item)
    {
        throw new NotSupportedException();
    }

    public int IndexOf(OperandValue item)
    {
        throw new NotSupportedException();
    }

    public void Insert(int index, OperandValue item)
    {
        throw new NotSupportedException();
    }

    public void RemoveAt(int index)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Copies length entries from position srcPos in src to position dstPos in dst; e.g. srcPos 3
    /// and length 2 cover slots 6 to 9 of src.
    /// </summary>
    public static void CopyRange(ReadOnlyEntryList src, Int32 srcPos, ReadOnlyEntryList dst, int dstPos, int length)
    {
        // Indices and lengths are doubled because each entry takes two Int32 slots; the operands
        // are widened to Int64 before doubling.
        ArrayCopier.CopyList<Int32>(src._array, (Int64)srcPos * 2, dst._array, (Int64)dstPos * 2, (Int64)length * 2);
    }

    protected override void ReleaseManagedResources()
    {
        // The buffer is released before the base class releases its own resources.
        _array.Dispose();
        base.ReleaseManagedResources();
    }

    /// <summary>
    /// Entry tied to one slot pair in a list's storage. Only the second slot of the pair is ever
    /// written here.
    /// </summary>
    private sealed class IndexedEntry : OperandValue
    {
        private readonly IList<Int32> _array;
        private readonly Int32 _index;

        public IndexedEntry(byte type, short flags, int value, IList<Int32> arr, Int32 ind) : base(type, flags, value)
        {
            _array = arr;
            _index = ind;
        }

        /// <summary>
        /// Returns the value held by the base, not the array, so a change made directly in the
        /// array is not seen through this entry.
        /// </summary>
        public override int GetValue()
        {
            return base.GetValue();
        }

        public override void SetValue(int value)
        {
            base.SetValue(value);
            // The second slot of entry _index is _index × 2 + 1; e.g. index 4 writes slot 9.
            _array[_index * 2 + 1] = value;
        }
    }
}
