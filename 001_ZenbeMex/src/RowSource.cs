/*
 * Gives an enumerable view of the rows linked to one DataRow through a DataRelation. If the row
 * belongs to the relation's child table, the view yields parent rows; otherwise it yields child
 * rows. GetSingleRow returns null for no rows, the row itself for one, and throws DataException
 * for more than one.
 */
using System.Data;
using System.Diagnostics;
internal sealed class RowSource : System.Collections.IEnumerable, IHasFlag
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly DataRow row;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly DataRelation relation;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private DataRow[] relatedRows;

	internal RowSource(DataRow row, DataRelation relation)
	{
		this.row = row;
		this.relation = relation;
	}

	public System.Collections.IEnumerator GetEnumerator()
	{
		return new RelatedRowEnumerator(GetRelatedRows());
	}

	internal DataRow GetSingleRow()
	{
		switch (GetRelatedRows().Length)
		{
		case 0:
			return null;
		case 1:
			return GetRelatedRows()[0];
		default:
			throw new DataException(string.Format(StringTable2.Lookup(-2076731230), IsChildSide() ? StringTable2.Lookup(-2076730609) : StringTable2.Lookup(-2076730605)));
		}
	}

	/// <summary>
	/// Returns the table on the opposite side of the relation from the row.
	/// </summary>
	internal DataTable GetTargetTable()
	{
		if (!IsChildSide())
		{
			return relation.ChildTable;
		}
		return relation.ParentTable;
	}

	bool IHasFlag.IsFlagged()
	{
		return GetRelatedRows().Length != 0;
	}

	/// <summary>
	/// The related rows are fetched on first use and cached, so rows linked to the relation
	/// afterwards do not appear in this instance.
	/// </summary>
	private DataRow[] GetRelatedRows()
	{
		if (relatedRows == null)
		{
			relatedRows = (IsChildSide() ? row.GetParentRows(relation) : row.GetChildRows(relation));
		}
		return relatedRows;
	}

	private bool IsChildSide()
	{
		return row.Table == relation.ChildTable;
	}

	private sealed class RelatedRowEnumerator : System.Collections.IEnumerator
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly DataRow[] rows;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int index;

		internal RelatedRowEnumerator(DataRow[] rows)
		{
			this.rows = rows;
			Reset();
		}

		/// <summary>
		/// The index starts at -1, so the first call moves to 0. With two rows, successive calls
		/// return true, true, false.
		/// </summary>
		public bool MoveNext()
		{
			RelatedRowEnumerator enumerator = this;
			int num = index + 1;
			enumerator.index = num;
			return num < rows.Length;
		}

		public void Reset()
		{
			index = -1;
		}

		public object Current => rows[index];
	}
}
