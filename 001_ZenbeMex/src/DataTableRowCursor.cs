/*
 * Adapts a DataTable to DataRowBinderBase. Once CurrentIndex reaches Rows.Count iteration ends, so
 * CurrentRow is read only before that point.
 */
using System.Data;

internal sealed class DataTableRowCursor : DataRowBinderBase
{
    private readonly DataTable table;
    internal DataTableRowCursor(DataTable d) : base(d.TableName) { table = d; }
    protected override bool IsAtEnd() { return CurrentIndex() >= table.Rows.Count; }
    protected override DataRow CurrentRow() { return table.Rows[CurrentIndex()]; }
}
