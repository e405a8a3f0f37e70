/*
 * Wraps one field list of a pivot table. Add passes the wrapper's definition to the list, and each
 * index read builds a new GridPivotField over the same list, so wrappers are not reused between
 * reads.
 */
using System.Diagnostics;

namespace Aspose.Cells.GridDesktop.Data
{
	public class GridPivotFieldCollection
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private FieldList fieldList;

		internal GridPivotFieldCollection(FieldList list)
		{
			fieldList = list;
		}

		public int Add(GridPivotField pivotField)
		{
			return fieldList.Add(pivotField.fieldCore);
		}

		public void Clear()
		{
			fieldList.Clear();
		}

		public GridPivotField this[int index]
		{
			get
			{
				return new GridPivotField(fieldList, fieldList[index]);
			}
		}

		public int Count
		{
			get
			{
				return fieldList.GetCount();
			}
		}
	}
}
