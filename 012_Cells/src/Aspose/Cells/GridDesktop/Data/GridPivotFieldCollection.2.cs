/*
 * Wraps the CacheItemStore of one pivot area and forwards Add, Clear and Count to it. The indexer
 * builds a fresh GridPivotField on each access.
 */
using System.Diagnostics;

namespace Aspose.Cells.GridDesktop.Data;

public class GridPivotFieldCollection
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private CacheItemStore fieldStore;

	internal GridPivotFieldCollection(CacheItemStore pivotFields)
	{
		fieldStore = pivotFields;
	}

	public int Add(GridPivotField pivotField)
	{
		return fieldStore.cbml(pivotField.nativeField);
	}

	public void Clear()
	{
		fieldStore.cbmq();
	}

	public GridPivotField this[int index]
	{
		get
		{
			return new GridPivotField(fieldStore, fieldStore[index]);
		}
	}

	public int Count => fieldStore.cbmm();
}
