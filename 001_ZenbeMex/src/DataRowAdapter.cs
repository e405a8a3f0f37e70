/*
 * Presents a single DataRow through DataRowWrapper, named after the row's table, and finishes once
 * the index reaches one.
 */
using System.Data;

internal sealed class DataRowAdapter : DataRowWrapper
{
	internal DataRowAdapter(DataRow row) : base(row.Table.TableName)
	{
		this.row = row;
	}

	protected override bool IsFinished()
	{
		return this.GetIndex() >= 1;
	}

	protected override DataRow GetDataRow()
	{
		return this.row;
	}

	private readonly DataRow row;
}
