/// <summary>
/// A value buffer that holds no values but exposes border information loaded for one sheet index.
/// Queries find nothing: counts are 0, searches return -1, and range lookups return a marker at -1.
/// Cursor, resize and clear calls do nothing, while adding, copying, item access and removal throw
/// FormulaException. Capacity, Version, Size and GetByte read fields of the loaded BorderInfo.
/// </summary>
internal sealed class ReadOnlyTable : ValueBuffer
{
    /// <summary>
    /// Loaded once in the constructor. GetBit hands out this same instance.
    /// </summary>
    internal readonly BorderInfo Info = new BorderInfo();

    internal ReadOnlyTable(int index, Worksheet2 sheet)
    {
        Info.Load(index, sheet);
    }

    /// <summary>
    /// Returns 0, whereas Count2 returns -1.
    /// </summary>
    public override int Count()
    {
        return 0;
    }

    /// <summary>
    /// Lookup and item-access methods share this pooled message.
    /// </summary>
    public override int IndexOf(int value)
    {
        throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187944619));
    }

    public override int LowerBound(int value)
    {
        return -1;
    }

    public override int SearchRange(int start, int end)
    {
        return -1;
    }

    public override int SearchRangeFrom(int start, int end, int from)
    {
        return -1;
    }

    public override bool Contains(int value)
    {
        return false;
    }

    public override int FindRange(int start, int end)
    {
        return -1;
    }

    public override int UpperBound(int value)
    {
        return -1;
    }

    public override int CountAt(int value)
    {
        return -1;
    }

    public override int FindBound(int value, bool upper)
    {
        return -1;
    }

    /// <summary>
    /// Each call returns a new Marker2 at -1.
    /// </summary>
    public override Cursor GetFullRange()
    {
        return new Marker2(-1);
    }

    public override Cursor FindRangeBounded(int start, int end, bool bounded)
    {
        return new Marker2(-1);
    }

    public override int Position()
    {
        return 0;
    }

    /// <summary>
    /// Cursor moves, InsertAt, RemoveAt, Resize and Clear are all no-ops.
    /// </summary>
    public override void SetCursor(int position)
    {
    }

    public override void SetCursorRange(int start, int end)
    {
    }

    public override int CountBetween(int start, int end)
    {
        return 0;
    }

    public override int IndexBetween(int start, int end)
    {
        return 0;
    }

    public override void InsertAt(int index, int count)
    {
    }

    public override void RemoveAt(int index)
    {
    }

    public override bool TryMatch(int first, int second)
    {
        return false;
    }

    public override void Resize(int size)
    {
    }

    public override void Clear()
    {
    }

    public override int Count2()
    {
        return -1;
    }

    /// <summary>
    /// Add, CopyItems and CopyFrom share a second pooled message.
    /// </summary>
    public override int Add(int index, CellValue2 value)
    {
        throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187944660));
    }

    public override int CopyItems(int index, CellValue2[] values, int start, int count)
    {
        throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187944660));
    }

    public override int CopyFrom(int index, ValueBuffer source, int start, int count, int offset)
    {
        throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187944660));
    }

    public override int IndexOf2(int value)
    {
        throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187944619));
    }

    public override void Swap(int first, int second)
    {
        throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187944619));
    }

    public override ValueKind11 GetHandle(int index)
    {
        throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187944619));
    }

    public override object GetItem(int index)
    {
        throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187944619));
    }

    public override void SetItem(int index, CellValue2 value)
    {
        throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187944619));
    }

    public override int GetLength(int index)
    {
        throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187944619));
    }

    public override void SetLength(int index, int length)
    {
        throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187944619));
    }

    public override CellValue2 Insert(int index, CellValue2 value)
    {
        throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187944619));
    }

    public override CellValue2 Extract(int index, CellValue2 value, int count)
    {
        throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187944619));
    }

    public override void Store(int index, CellValue2 value, int count)
    {
        throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187944619));
    }

    /// <summary>
    /// IsReadOnly, IsFull and IsEmpty all return false.
    /// </summary>
    public override bool IsReadOnly()
    {
        return false;
    }

    public override bool IsFull()
    {
        return false;
    }

    public override bool IsEmpty()
    {
        return false;
    }

    public override int Capacity()
    {
        return Info.andf;
    }

    public override int Version()
    {
        return Info.andi;
    }

    /// <summary>
    /// Remove, SetByte, RemoveAt2 and SetBit share a third pooled message.
    /// </summary>
    public override void Remove(int index)
    {
        throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187944676));
    }

    /// <summary>
    /// Index 0 reads andg. Every other index, negative ones included, reads andh.
    /// </summary>
    public override byte GetByte(int index)
    {
        if (index == 0)
        {
            return Info.andg;
        }

        return Info.andh;
    }

    public override void SetByte(int index, byte value)
    {
        throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187944676));
    }

    public override int Size()
    {
        return Info.andj;
    }

    public override void RemoveAt2(int index)
    {
        throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187944676));
    }

    public override bool Contains(int first, int second)
    {
        return false;
    }

    /// <summary>
    /// Both arguments are ignored. The loaded Info itself is returned, so changes made through the
    /// result change this table's data.
    /// </summary>
    public override BorderInfo GetBit(BorderInfo info, int index)
    {
        return Info;
    }

    public override void SetBit(BorderInfo info, int index)
    {
        throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187944676));
    }

    /// <summary>
    /// Returns null, so no synchronization object is provided.
    /// </summary>
    public override object GetSyncRoot()
    {
        return null;
    }
}
