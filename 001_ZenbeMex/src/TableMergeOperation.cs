/*
 * Merges a revised table into a dirty one by casting both nodes to Table and calling
 * TableOperations.fbpf.
 */
using ZenbeMex;
using ZenbeMex.Tables;

internal sealed class TableMergeOperation : NodeOperation
{
	internal TableMergeOperation(OperationContext context)
		: base(context)
	{
	}

	protected override void MergeTables(Node d, Node e)
	{
		Table dirty = (Table)d;
		Table revised = (Table)e;
		TableOperations.fbpf(dirty, revised, base.eyqq());
	}
}
