/*
 * Keeps an ordered, growable list of TextColumn objects and resizes it to a target count by
 * appending new columns or trimming from the end. Cloning through IFlagged gives the copy its own
 * list filled with per-column copies from fiwt, so list edits on either side stay separate.
 * Equality checks the count, then compares Width and SpaceAfter position by position with
 * MathUtil.efpg; the hash mixes fiwu and fiwv of each column.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using ZenbeMex;
using ZenbeMex.XAttr;

internal sealed class ColumnCollection : IFlagged
{
	private List<TextColumn> mColumns = new List<TextColumn>();

	public ColumnCollection() { }

	/// <summary>
	/// Example: with 5 columns and count 3, indices 4 then 3 are removed; with 2 columns and count
	/// 4, two new columns are appended.
	/// </summary>
	internal void SetColumnCount(int count)
	{
		// Add more columns if needed.
		if (GetColumnCount() < count) while (GetColumnCount() < count) AddColumn(new TextColumn());

		// Remove extra columns if any.
		// NOTE: Columns are removed from the end.
		else while (GetColumnCount() > count) RemoveColumnAt(GetColumnCount() - 1);
	}
	internal void AddColumn(TextColumn column)
	{
		mColumns.Add(column);
	}
	internal void RemoveColumnAt(int idx)
	{
		mColumns.RemoveAt(idx);
	}
	[DebuggerStepThrough]
	[DisplayName]
	internal int GetColumnCount()
	{
		return mColumns.Count;
	}
	[IndexerName("fjqk")]
	internal TextColumn this[int index]
	{
		[DisplayName]
		get => mColumns[index];
		set => mColumns[index] = value;
	}
	/// <summary>
	/// Stops at the first column whose fiww is true; an empty collection gives false.
	/// </summary>
	internal bool AnyColumnMatches()
	{
		foreach (TextColumn tc in mColumns)
		{
			if (tc.fiww())
			{
				return true;
			}
		}

		return false;
	}
	public bool IsFixedSize()
	{
		return false;
	}
	IFlagged IFlagged.Clone()
	{
		ColumnCollection clone = (ColumnCollection)MemberwiseClone();
		// MemberwiseClone alone would leave both objects sharing one list, so the clone gets a
		// fresh list.
		clone.mColumns = new List<TextColumn>();
		foreach (TextColumn existing in mColumns)
		{
			TextColumn column = existing.fiwt();
			clone.mColumns.Add(column); // Deep copy.
		}

		return clone;
	}
	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}

		if (ReferenceEquals(this, obj))
		{
			return true;
		}

		if (obj.GetType() != GetType())
		{
			return false;
		}

		ColumnCollection other = (ColumnCollection)obj;
		if (GetColumnCount() != other.GetColumnCount())
		{
			return false;
		}

		// Columns are matched by index, so the same columns in a different order are not equal.
		for (int i = 0; i < GetColumnCount(); i++)
		{
			if (!MathUtil.efpg(this[i].Width, other[i].Width) || !MathUtil.efpg(this[i].SpaceAfter, other[i].SpaceAfter))
			{
				return false;
			}
		}

		return true;
	}
	public override int GetHashCode()
	{
		unchecked
		{
			int hashCode = 0;
			for (int i = 0; i < GetColumnCount(); i++)
			{
				// Precedence makes this (hashCode + fiwu * 397) ^ fiwv, and unchecked lets the sum
				// wrap on overflow; an empty collection hashes to 0.
				hashCode = hashCode + this[i].fiwu() * 397 ^ this[i].fiwv();
			}

			return hashCode;
		}
	}
}
