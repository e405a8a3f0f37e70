/*
 * Exposes the columns of one DataRow as a read-only option set, addressed by index or by column
 * name, and fetches the row through GetDataRow on every access. Name lookups first try the table's
 * own column lookup and then fall back to a lazily built array of normalized names. WithOption
 * walks the owning DataSet to reach related child rows or a parentless table.
 */
using System;
using System.Data;

internal abstract class DataRowWrapper : CounterCursor, IOptionSet, IActivatable
{
	private string[] normalizedColumnNames;

	private readonly string sourceName;

	string IOptionSet.DisplayName => sourceName;

	bool IOptionSet.IsReadOnly => true;

	public int ColumnCount => GetRow().Table.Columns.Count;

	protected abstract DataRow GetDataRow();

	protected DataRowWrapper(string d)
	{
		sourceName = d;
	}

	bool IOptionSet.TryGetValue(int d, out object e)
	{
		// Indices outside 0..ColumnCount-1 yield false with a null value instead of throwing.
		if (d < 0 || d >= ColumnCount)
		{
			e = null;
			return false;
		}
		e = GetRow()[d];
		return true;
	}

	bool IOptionSet.TryGetByName(string d, out object e)
	{
		return KeyNormalizer.TryGetValue(this, d, out e);
	}

	int IOptionSet.IndexOf(string d)
	{
		int num = GetRow().Table.Columns.IndexOf(d);
		if (num != -1)
		{
			return num;
		}
		// The normalized-name cache is built once, on the first miss, and is not rebuilt if the
		// table's columns change later.
		EnsureNormalizedNames();
		return ArrayHelper.IndexOf(normalizedColumnNames, d);
	}

	IOptionSet IOptionSet.WithOption(string d, bool e)
	{
		DataRow dataRow = GetRow();
		DataTable table = dataRow.Table;
		DataSet dataSet = table.DataSet;
		if (dataSet == null)
		{
			return null;
		}
		// A relation whose parent is this table and whose child is named d, matched
		// case-insensitively, takes precedence over a table of that name.
		DataRelation dataRelation = FindRelation(dataSet, table.TableName, d);
		if (dataRelation != null)
		{
			return new ChildRowEnumerator(dataRow, dataRelation);
		}
		// Only when e is false may d name a top-level table, meaning one without parent relations;
		// otherwise the result is null.
		if (!e)
		{
			DataTable dataTable = dataSet.Tables[d];
			if (dataTable != null && dataTable.ParentRelations.Count == 0)
			{
				return new DataTableEnumerator(dataTable);
			}
		}
		return null;
	}

	private DataRow GetRow()
	{
		return GetDataRow();
	}

	private static DataRelation FindRelation(DataSet d, string e, string x)
	{
		foreach (DataRelation relation in d.Relations)
		{
			if (StringHelper.EqualsIgnoreCase(relation.ParentTable.TableName, e) && StringHelper.EqualsIgnoreCase(relation.ChildTable.TableName, x))
			{
				return relation;
			}
		}
		return null;
	}

	private void EnsureNormalizedNames()
	{
		if (normalizedColumnNames == null)
		{
			DataColumnCollection columns = GetRow().Table.Columns;
			normalizedColumnNames = new string[columns.Count];
			for (int i = 0; i < columns.Count; i++)
			{
				normalizedColumnNames[i] = KeyNormalizer.Normalize(columns[i].ColumnName);
			}
		}
	}
}
