/// <summary>
/// Abstract matrix source over byte pages: subclasses return pages and entry offsets, decode
/// entries, insert values at a page and offset for a row and column, optionally tracked, and
/// compute bit widths, run lengths and summed widths.
/// </summary>
internal abstract class IndexedCollectionBase : IMatrixSource
{
    protected IndexedCollectionBase()
    {
    }

    internal abstract byte[] GetPage(int index);
    internal abstract int GetPageEntryOffset(int index);
    internal abstract int DecodeEntry(int index);
    internal abstract int MeasureBlock(byte[] data);
    internal abstract int InsertValue(int page, int offset, int row, int column, int value);
    internal abstract int InsertValueTracked(int page, int offset, int row, int column, int value, bool track);
    internal abstract int BitWidth();
    internal abstract int RunLengthBetween(byte[] data, int start, int end);
    internal abstract int SumWidths(int count);
    internal abstract int ComputeBitWidth(int value);
}
