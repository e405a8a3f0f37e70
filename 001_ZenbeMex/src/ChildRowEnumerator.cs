using System.Data;

/// <summary>
/// Implements an iterator over a collection of child data rows in a table.
/// </summary>
/// <see cref="DataRow::GetChildRows(DataRelation)"> </see>
internal sealed class ChildRowEnumerator : DataRowWrapper
{
    private readonly DataRow[] childRows;

    /// <summary>
    /// The child rows are taken once here, so rows added or removed later are not seen.
    /// </summary>
    internal ChildRowEnumerator(DataRow row, DataRelation relation) : base(relation.ChildTable.TableName)
    {
        childRows = row.GetChildRows(relation);
    }

    protected override bool IsFinished()
    {
        // An empty relation finishes at once.
        return GetIndex() >= childRows.Length;
    }

    protected override DataRow GetDataRow()
    {
        return childRows[GetIndex()];
    }
}
