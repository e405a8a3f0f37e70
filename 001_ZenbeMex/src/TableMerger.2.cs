/*
 * Merges table nodes by casting both to Table and passing them with cnpm() to
 * TableMerger2.MergeTables; a non-Table node throws InvalidCastException.
 */
using ZenbeMex;
using ZenbeMex.Tables;

internal sealed class TableMerger : NodeComparer
{
    internal TableMerger(ComparerOptions options)
    : base(options)
    {
    }

    protected override void MergeTableNodes(Node first, Node second)
    {
        Table firstTable = (Table)first;
        Table secondTable = (Table)second;
        TableMerger2.MergeTables(firstTable, secondTable, cnpm());
    }
}
