/*
 * Enumerates a table's rows by index, yielding each row the filter does not match; with no filter
 * it yields every row. MoveNext keeps advancing past rows that match. Reset only rewinds the
 * index, so Current keeps its last row until the next MoveNext.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed class FilteredRowEnumerator : IEnumerator<IDataTable>, IDisposable, IEnumerator
{
    private IDataTable table;
    private int index;
    private ValueFilter filter;
    private IDataTable current;
    public FilteredRowEnumerator(IDataTable a, ValueFilter b)
    {
        table = a;
        filter = b;
    }
    public void Dispose()
    {
        table = null;
    }
    public bool MoveNext()
    {
        while (index < table.GetCount())
        {
            var row = table.GetRow(index++);
            if (filter is null || !filter.Matches(row))
            {
                current = row;
                return true;
            }
        }

        return false;
    }
    public void Reset()
    {
        index = 0;
    }
    public IDataTable Current
    {
        get
        {
            return current;
        }
    }
    object IEnumerator.Current
    {
        get
        {
            return Current;
        }
    }
}
