/*
 * Walks the rows of a DataView at the base class's dlug() position, so rows come in the view's
 * sorted and filtered order.
 */
using System.Data;

namespace ZenbeMex;

internal sealed class DataViewRowCursor : DataRowBinderBase
{
	private readonly DataView view;

	internal DataViewRowCursor(DataView view)
		: base(view.Table.TableName)
	{
		this.view = view;
	}

	protected override bool IsAtEnd()
	{
		return dlug() >= view.Count;
	}

	protected override DataRow GetDataRow()
	{
		return view[dlug()].Row;
	}
}
