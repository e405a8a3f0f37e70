/*
 * Serves a DataTable's rows to DataRowWrapper under the table's name: the current row is
 * Rows[GetIndex()], and reading is finished once the index reaches Rows.Count, at once for an
 * empty table.
 */
using System.Data;

internal sealed class DataTableEnumerator : DataRowWrapper
{
    private readonly DataTable table;

    internal DataTableEnumerator(DataTable dataTable)
        : base(dataTable.TableName)
    {
        table = dataTable;
    }

    protected override bool IsFinished()
    {
        return GetIndex() >= table.Rows.Count;
    }

    protected override DataRow GetDataRow()
    {
        return table.Rows[GetIndex()];
    }
}
