/*
 * Identifies one cell by its 1-based row and column within a TableModel2, and gives that identity
 * value-style equality and hashing. The constructor rejects out-of-range or null input, so only a
 * default-initialised instance can fail IsValid. GetRange hands the reference back to its own
 * table's GetCell to resolve the actual cell.
 */
using System;
using System.Diagnostics;

internal struct CellReference : IEquatable<CellReference>
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly int row;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly int column;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly TableModel2 table;

	/// <summary>
	/// Row and column must each be at least 1 and the table must be non-null, otherwise an argument
	/// exception is thrown before any field is set.
	/// </summary>
	internal CellReference(int rowNumber, int columnNumber, TableModel2 cellContainingTable)
	{
		if (rowNumber < 1)
		{
			throw new ArgumentOutOfRangeException("rowNumber");
		}

		if (columnNumber < 1)
		{
			throw new ArgumentOutOfRangeException("columnNumber");
		}

		if (cellContainingTable == null)
		{
			throw new ArgumentNullException("baseTable");
		}

		row = rowNumber;
		column = columnNumber;
		table = cellContainingTable;
	}

	/// <summary>
	/// A reference built through the constructor always passes, while default(CellReference) has
	/// row 0, column 0 and a null table and so returns false.
	/// </summary>
	public bool IsValid()
	{
		CellReference current = this;
		if (current.row > 0)
		{
			CellReference current2 = this;
			if (current2.column > 0)
			{
				CellReference current3 = this;
				return current3.table != null;
			}
		}

		return false;
	}

	public int RowNumber()
	{
		CellReference current = this;
		return current.row;
	}

	public int ColumnNumber()
	{
		CellReference current = this;
		return current.column;
	}

	public TableModel2 BaseTable()
	{
		CellReference current = this;
		return current.table;
	}

	/// <summary>
	/// Resolution belongs to the table: the reference passes itself to GetCell on the same table it
	/// names.
	/// </summary>
	public INodeNavigator GetRange()
	{
		CellReference current = this;
		TableModel2 arg = current.table;
		CellReference current2 = this;
		return arg.GetCell(current2);
	}

	/// <summary>
	/// Two references match only when row, column and table all match, with the tables compared by
	/// ==, so identical coordinates in different tables are unequal.
	/// </summary>
	private static bool AreEqual(CellReference left, CellReference right)
	{
		return left.row == right.row && left.column == right.column && left.table == right.table;
	}

	public bool Equals(CellReference a)
	{
		CellReference current = this;
		CellReference a2 = a;
		return AreEqual(current, a2);
	}

	/// <summary>
	/// Null and any object whose runtime type differs from CellReference return false before the
	/// unboxing cast, so that cast cannot fail.
	/// </summary>
	public override bool Equals(object a)
	{
		if (a == null)
		{
			return false;
		}

		object obj = a;
		Type type = obj.GetType();
		CellReference current = this;
		if (type != current.GetType())
		{
			return false;
		}

		CellReference a2 = this;
		CellReference a3 = (CellReference)a;
		return AreEqual(a2, a3);
	}

	public static bool operator ==(CellReference a, CellReference b)
	{
		CellReference other = b;
		return AreEqual(a, other);
	}

	public static bool operator !=(CellReference a, CellReference b)
	{
		CellReference other = b;
		return !AreEqual(a, other);
	}

	/// <summary>
	/// Row 2, column 3: 2*397=794, 794^3=793, 793*397=314821, which is then XORed with the table's
	/// hash code (0 for a null table).
	/// </summary>
	public override int GetHashCode()
	{
		CellReference current = this;
		int num = current.row * 397;
		CellReference current2 = this;
		int num2 = (num ^ current2.column) * 397;
		CellReference current3 = this;
		int result;
		if (current3.table != null)
		{
			result = table.GetHashCode();
		}
		else
		{
			result = 0;
		}

		return num2 ^ result;
	}

	/// <summary>
	/// Only the coordinates are printed, e.g. "2, 3"; the table is left out.
	/// </summary>
	public override string ToString()
	{
		string format = "{0}, {1}";
		CellReference current = this;
		object arg = current.row;
		CellReference current2 = this;
		return string.Format(format, arg, current2.column);
	}
}
