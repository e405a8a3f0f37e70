/// <summary>
/// Row-and-value source over a Worksheet2: a fixed-size test, value bounds, lookups by key, index
/// or cell, and range iterators.
/// </summary>
internal interface FormulaEngine
{
    bool IsFixedSize();
    Worksheet2 Source();
    int StartValue();
    int EndValue();
    ValueBuffer GetNodeByKey(int key);
    Row FindRecord(int index);
    CellEditor GetValue(int row, int column);
    CellValue2 LookupEntry(int row, CellValue2 value, int column);
    CellItem CreateRangeIterator(int start, int end, bool includeEmpty);
}
