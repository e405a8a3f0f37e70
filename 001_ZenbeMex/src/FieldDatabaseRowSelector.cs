/// <summary>
/// Picks rows from a table by a pair of 1-based row arguments and returns them as a table.
/// Int.MinValue in either argument means that argument was not given. The selector methods turn the
/// pair into a sequence of row numbers in a RowIndexCollector, then BuildTable turns the collected
/// indices into the result. Negative values count back from the end of the table, and some branches
/// also depend on whether an offset is below, equal to or above 16. Row numbers outside the table
/// are dropped silently, while repeats and the order of collection are kept.
/// </summary>
internal static class FieldDatabaseRowSelector
{
	internal static ZenbeMex.Fields.FieldDatabaseDataTable SelectRows(ZenbeMex.Fields.FieldDatabaseDataTable table, int fromRow, int toRow)
	{
		FieldDatabaseRowSelector.RowIndexCollector collector = new FieldDatabaseRowSelector.RowIndexCollector(table);
		if (fromRow == -2147483648 && toRow == -2147483648)
		{
			collector.AddAll();
		}
		else if (fromRow == -2147483648)
		{
			SelectToRowOnly(collector, toRow);
		}
		else if (toRow == -2147483648)
		{
			SelectFromRowOnly(collector, fromRow);
		}
		else
		{
			FieldDatabaseRowSelector.SelectRange(collector, fromRow, toRow);
		}
		return collector.BuildTable();
	}

	/// <summary>
	/// Both positive gives an ascending range in either order, so (5, 2) gives rows 2 to 5. Zero in
	/// fromRow gives nothing. Mixed signs choose a head or tail span.
	/// </summary>
	private static void SelectRange(FieldDatabaseRowSelector.RowIndexCollector collector, int fromRow, int toRow)
	{
		if (fromRow > 0 && toRow > 0)
		{
			if (fromRow < toRow)
			{
				collector.AddRange(fromRow, toRow);
			}
			else
			{
				collector.AddRange(toRow, fromRow);
			}
			return;
		}
		if (fromRow == 0)
		{
			return;
		}
		if (toRow == 0)
		{
			if (fromRow > 0)
			{
				// Last row first, then the head: with 4 rows and fromRow 3 the indices are [3, 0,
				// 1, 2].
				collector.AddLast();
				collector.AddUpTo(fromRow);
			}
			else if (fromRow == -1)
			{
				collector.AddFirst();
			}
			else
			{
				collector.AddLast();
				collector.AddAll();
			}
			return;
		}
		if (fromRow > 0)
		{
			collector.AddFrom(fromRow);
			return;
		}
		if (toRow > 0)
		{
			if (fromRow == -1)
			{
				collector.AddUpTo(toRow);
			}
			else
			{
				collector.AddFrom(toRow);
			}
			return;
		}
		FieldDatabaseRowSelector.SelectNegativeRange(collector, fromRow, toRow);
	}

	private static void SelectNegativeRange(FieldDatabaseRowSelector.RowIndexCollector collector, int fromRow, int toRow)
	{
		// Neither value can be int.MinValue here, so negating cannot overflow.
		fromRow = -fromRow;
		toRow = -toRow;
		if (fromRow == 1)
		{
			collector.AddAll();
			return;
		}
		if (fromRow < 16 && toRow == 1)
		{
			// Takes fromRow+1 rows ending at the last row, then every row. With 10 rows, (-3, -1)
			// gives 7, 8, 9, 10, then 1 to 10.
			int count = fromRow + 1;
			for (int i = 0; i < count; i++)
			{
				int rowNumber = collector.RowCount() - count + 1 + i;
				if (rowNumber < 1)
				{
					rowNumber = 1;
				}
				collector.Add(rowNumber);
			}
			collector.AddAll();
			return;
		}
		if (fromRow < 16 && toRow < 16)
		{
			FieldDatabaseRowSelector.AddRowsFromEnd(collector, fromRow, toRow);
			return;
		}
		// Reached only when at least one offset is exactly 16.
		if (fromRow <= 16 && toRow <= 16)
		{
			collector.AddLast();
			return;
		}
		if (fromRow > 16 && toRow > 16)
		{
			FieldDatabaseRowSelector.AddRowsFromEnd(collector, fromRow, toRow);
			return;
		}
		// Exactly one offset is above 16, and that one sets the tail.
		if (fromRow > 16)
		{
			FieldDatabaseRowSelector.AddTailRows(collector, fromRow);
		}
		else
		{
			FieldDatabaseRowSelector.AddTailRows(collector, toRow);
		}
	}

	/// <summary>
	/// Adds the span between the two offsets counted back from the row count, in either order. With
	/// 10 rows and offsets 2 and 5 it adds rows 5 to 8. Positions before row 1 are clamped to 1, so
	/// row 1 can repeat.
	/// </summary>
	private static void AddRowsFromEnd(FieldDatabaseRowSelector.RowIndexCollector collector, int fromOffset, int toOffset)
	{
		int first;
		int last;
		if (fromOffset < toOffset)
		{
			first = collector.RowCount() - toOffset;
			last = collector.RowCount() - fromOffset;
		}
		else
		{
			first = collector.RowCount() - fromOffset;
			last = collector.RowCount() - toOffset;
		}
		int count = last - first + 1;
		for (int i = 0; i < count; i++)
		{
			int rowNumber = first + i;
			if (rowNumber < 1)
			{
				rowNumber = 1;
			}
			collector.Add(rowNumber);
		}
	}

	private static void SelectFromRowOnly(FieldDatabaseRowSelector.RowIndexCollector collector, int fromRow)
	{
		if (fromRow == -1)
		{
			collector.AddAll();
			return;
		}
		if (fromRow < -1)
		{
			FieldDatabaseRowSelector.AddTailRows(collector, -fromRow);
			return;
		}
		if (fromRow > 0)
		{
			collector.AddFrom(fromRow);
		}
	}

	/// <summary>
	/// Negative selects all rows. Zero gives the last row and then the first. Positive gives rows 1
	/// to toRow, cut at the row count by Add.
	/// </summary>
	private static void SelectToRowOnly(FieldDatabaseRowSelector.RowIndexCollector collector, int toRow)
	{
		if (toRow < 0)
		{
			collector.AddAll();
		}
		else if (toRow == 0)
		{
			collector.AddLast();
			collector.AddFirst();
		}
		else
		{
			collector.AddRange(1, toRow);
		}
	}

	/// <summary>
	/// Adds offset-16 rows starting at RowCount-offset, then the last row. With 30 rows and offset
	/// 20 it adds 10, 11, 12, 13 and then 30. With an offset of 16 or less the loop adds nothing,
	/// so only the last row is added.
	/// </summary>
	private static void AddTailRows(FieldDatabaseRowSelector.RowIndexCollector collector, int offset)
	{
		int count = offset - 16;
		for (int i = 0; i < count; i++)
		{
			int rowNumber = collector.RowCount() - offset + i;
			if (rowNumber < 1)
			{
				rowNumber = 1;
			}
			collector.Add(rowNumber);
		}
		collector.AddLast();
	}
	private sealed class RowIndexCollector
	{
		/// <summary>
		/// Holds zero-based indices into table.Rows in the order they were added, and may include
		/// duplicates.
		/// </summary>
		private readonly System.Collections.Generic.List<int> indices;

		private readonly ZenbeMex.Fields.FieldDatabaseDataTable table;

		internal RowIndexCollector(ZenbeMex.Fields.FieldDatabaseDataTable table)
		{
			this.table = table;
			this.indices = new System.Collections.Generic.List<int>(((System.Collections.Generic.ICollection<ZenbeMex.Fields.FieldDatabaseDataRow>)this.table.Rows).Count);
		}

		internal int RowCount()
		{
			return ((System.Collections.Generic.ICollection<ZenbeMex.Fields.FieldDatabaseDataRow>)this.table.Rows).Count;
		}

		internal void AddAll()
		{
			this.AddRange(1, ((System.Collections.Generic.ICollection<ZenbeMex.Fields.FieldDatabaseDataRow>)this.table.Rows).Count);
		}

		internal void AddRange(int first, int last)
		{
			for (int i = first; i <= last; i++)
			{
				this.Add(i);
			}
		}

		internal void AddFrom(int first)
		{
			this.AddRange(first, ((System.Collections.Generic.ICollection<ZenbeMex.Fields.FieldDatabaseDataRow>)this.table.Rows).Count);
		}

		internal void AddUpTo(int last)
		{
			this.AddRange(1, last);
		}

		/// <summary>
		/// The only filter for every helper: numbers outside 1..Count are ignored, and valid ones
		/// are stored zero-based.
		/// </summary>
		internal void Add(int rowNumber)
		{
			if (rowNumber >= 1 && rowNumber <= ((System.Collections.Generic.ICollection<ZenbeMex.Fields.FieldDatabaseDataRow>)this.table.Rows).Count)
			{
				this.indices.Add(rowNumber - 1);
			}
		}

		internal void AddFirst()
		{
			this.Add(1);
		}

		internal void AddLast()
		{
			this.Add(((System.Collections.Generic.ICollection<ZenbeMex.Fields.FieldDatabaseDataRow>)this.table.Rows).Count);
		}

		/// <summary>
		/// If nothing was collected, the result is a new table with no columns. If the indices are
		/// exactly 0..n-1, the source instance itself is returned. Otherwise a new table with the
		/// same column names receives the source's rows in collected order.
		/// </summary>
		internal ZenbeMex.Fields.FieldDatabaseDataTable BuildTable()
		{
			if (this.indices.Count == 0)
			{
				return new ZenbeMex.Fields.FieldDatabaseDataTable(System.Array.Empty<string>());
			}
			if (this.IsIdentity())
			{
				return this.table;
			}
			ZenbeMex.Fields.FieldDatabaseDataTable fieldDatabaseDataTable = new ZenbeMex.Fields.FieldDatabaseDataTable(this.table.ColumnNames);
			foreach (int item in this.indices)
			{
				((System.Collections.Generic.ICollection<ZenbeMex.Fields.FieldDatabaseDataRow>)fieldDatabaseDataTable.Rows).Add(this.table.Rows[item]);
			}
			return fieldDatabaseDataTable;
		}

		private bool IsIdentity()
		{
			if (this.indices.Count != ((System.Collections.Generic.ICollection<ZenbeMex.Fields.FieldDatabaseDataRow>)this.table.Rows).Count)
			{
				return false;
			}
			for (int i = 0; i < this.indices.Count; i++)
			{
				if (this.indices[i] != i)
				{
					return false;
				}
			}
			return true;
		}
	}
}
