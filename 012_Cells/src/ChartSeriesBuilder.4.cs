/*
 * Turns a pivot cell's aggregated value into the value its field's display mode asks for: a
 * difference, a percent difference, a share of a base item, a running total, a rank, a ratio and
 * similar. Evaluate reads the mode and hands the cell to one calculation. Most calculations find
 * the base field through field.brww(), take its level and layout, and work along the row key or
 * the column key. They then either look up per-depth hashtables (LeftTable for rows, RightTable
 * for columns) by composite string keys built from key items, or scan Fields or ColumnSources
 * against the Values matrix. When there is no usable value they return sentinels such as
 * ArgumentSentinels.Empty2 or SortKey.Constant5 rather than throwing.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed partial class ChartSeriesBuilder
{
	/// <summary>
	/// Dispatches on the mode returned by field.brwv(). Both rank modes go to ComputeRank with the
	/// mode passed on, so that one method serves both directions. Any mode not listed returns the
	/// incoming cell unchanged.
	/// </summary>
	private Cell2 Evaluate(ColumnInfo5 field, Cell2 cell, DataRow2 rowKey, DataRow2 columnKey, int rowIndex, int columnIndex)
	{
		Range displayMode = field.brwv();
		Range val = displayMode;
		return val switch
		{
			Range.DifferenceFrom => ComputeDifference(cell, field, rowKey, columnKey, rowIndex, columnIndex), 
			Range.PercentOf => ComputeShare(cell, field, rowKey, columnKey, rowIndex, columnIndex), 
			Range.PercentDifferenceFrom => ComputeChange(cell, field, rowKey, columnKey, rowIndex, columnIndex), 
			Range.RunningTotal => ComputeSum(cell, field, rowKey, columnKey, rowIndex, columnIndex), 
			Range.PercentOfRow => ApplyRightCost(cell, columnKey, rowIndex), 
			Range.PercentOfColumn => ApplyMiddleCost(cell, rowKey, columnIndex), 
			Range.PercentOfTotal => ApplyPairCost(cell, rowKey, columnKey), 
			Range.Index => ComputeRatio(cell, rowKey, columnKey, columnIndex), 
			Range.PercentOfParentRow => ApplyAlternateCost(cell, rowKey, columnIndex), 
			Range.PercentOfParentColumn => ApplyBackwardCost(cell, columnKey, rowIndex), 
			Range.PercentOfParent => ApplyLeftCost(cell, rowKey, columnIndex), 
			Range.PercentRunningTotal => ComputeAverage(cell, field, rowKey, columnKey, rowIndex, columnIndex), 
			Range.RankAscending => ComputeRank(cell, field, rowKey, columnKey, rowIndex, columnIndex, displayMode), 
			Range.RankDescending => ComputeRank(cell, field, rowKey, columnKey, rowIndex, columnIndex, displayMode), 
			_ => cell, 
		};
	}

	/// <summary>
	/// Ranks the cell's value among distinct non-zero values of its peers along the base field.
	/// Peers come from the hashtable for the key's depth, read at the same column (rows) or row
	/// (columns). Example: if the sorted distinct candidates are [8, 5, 3] and the cell holds 5,
	/// the result is 2.
	/// </summary>
	private Cell2 ComputeRank(Cell2 cell, ColumnInfo5 field, DataRow2 rowKey, DataRow2 columnKey, int rowIndex, int columnIndex, Range displayMode)
	{
		// When cell.pef() holds, the cell is returned as is and no ranking is done.
		if (cell.pef())
		{
			return cell;
		}
		bool rankAscending = false;
		if (displayMode == Range.RankAscending)
		{
			rankAscending = true;
		}
		double value = ReadCostValue(cell);
		int fieldIndex = field.brww();
		// The base field's level selects which key item is ranked, and its layout selects whether
		// the row key and LeftTable or the column key and RightTable are used.
		ColumnInfo5 baseField = bque.AllFields()[fieldIndex];
		int level = baseField.brxg();
		LayoutMode mode = baseField.bruc;
		switch (mode)
		{
		// Base fields laid out on neither rows nor columns cannot be ranked and yield
		// SortKey.Constant5.
		default:
			return SortKey.Constant5;
		case LayoutMode.Row:
		{
			// There is nothing to rank when rowKey.avfn() holds or the item at the base level is
			// 32767.
			if (rowKey.avfn() || rowKey[level] == 32767)
			{
				return ArgumentSentinels.Empty2;
			}
			int itemCount = rowKey.avfk();
			string fullKey = string.Empty;
			string prefix = string.Empty;
			int depth = -1;
			// fullKey collects every item that is not 32767, each followed by the pooled
			// separator. depth ends as that count minus one, which is the index into
			// LeftTable.bqwv(). prefix keeps only the items before the base level. Example: items
			// [2, 5, 32767] at level 1 give fullKey 2 and 5 joined, depth 1, and prefix 2 plus
			// separator.
			for (int i = 0; i < itemCount; i++)
			{
				int item = rowKey[i];
				if (item != 32767)
				{
					fullKey = fullKey + item + StringPool.Lookup(-187750772);
					depth++;
					if (i < level)
					{
						prefix = prefix + item + StringPool.Lookup(-187750772);
					}
				}
			}
			// Drops the trailing separator left by the loop, so the key matches the form stored in
			// the table.
			fullKey = fullKey.Substring(0, fullKey.Length - 1);
			Hashtable table = (Hashtable)LeftTable.bqwv()[depth];
			ArrayList values = new ArrayList();
			IEnumerator enumerator = table.Keys.GetEnumerator();
			// An empty prefix means level 0, or every item before the level was 32767. Peers are
			// then taken from the whole depth table and not from one parent group.
			if (string.IsNullOrEmpty(prefix))
			{
				// With more than one branch and the active field on rows, a second pooled string
				// and rowKey.avfp() are appended. This changes the '#' test and the suffix used
				// below.
				if (fullKey.IndexOf('#') == -1 && BranchCount > 1 && bque.ActiveFieldItem().bruc == LayoutMode.Row)
				{
					fullKey = fullKey + StringPool.Lookup(-188082798) + rowKey.avfp();
				}
				while (enumerator.MoveNext())
				{
					string key = (string)enumerator.Current;
					double candidate = ((double[])table[key])[columnIndex];
					// When fullKey has no '#', every key in the table is a peer. Otherwise only
					// keys ending with fullKey's last '#' segment count.
					if (fullKey.IndexOf('#') == -1)
					{
						// Skipping duplicates makes tied values share one rank, and skipping zeros
						// keeps zero values out of the ranking.
						if (!values.Contains(candidate) && candidate != 0.0)
						{
							values.Add(candidate);
						}
					}
					else
					{
						string suffix = fullKey.Substring(fullKey.LastIndexOf('#'));
						if (key.EndsWith(suffix) && !values.Contains(candidate) && candidate != 0.0)
						{
							values.Add(candidate);
						}
					}
				}
				// isi orders the candidates using the direction flag. The rank is the 1-based
				// position of the first equal value. If the value was never collected (zero, for
				// example), the raw value is returned unchanged.
				values.Sort(new isi(rankAscending, new Hashtable()));
				int rankCount = values.Count;
				for (int i = 0; i < rankCount; i++)
				{
					if ((double)values[i] == value)
					{
						value = i + 1;
						break;
					}
				}
				return ValueFactory2.CreateDoubleValue(value);
			}
			// From here prefix is non-empty, so peers must start with the parent items. The
			// trailing separator is cut before the StartsWith test.
			prefix = prefix.Substring(0, prefix.Length - 1);
			while (enumerator.MoveNext())
			{
				string key = (string)enumerator.Current;
				double candidate = ((double[])table[key])[columnIndex];
				string suffix = fullKey.Substring(fullKey.LastIndexOf(StringPool.Lookup(-187750772)));
				bool matches = false;
				// A key matches when fullKey has more '#' parts than level + 1 and the key ends
				// with fullKey's last segment, or when the part count is exactly level + 1, so any
				// key with the prefix matches.
				int partCount = fullKey.Split('#').Length;
				if ((partCount > level + 1 && key.EndsWith(suffix)) || partCount == level + 1)
				{
					matches = true;
				}
				if (key.StartsWith(prefix) && matches && !values.Contains(candidate) && candidate != 0.0)
				{
					values.Add(candidate);
				}
			}
			values.Sort(new isi(rankAscending, new Hashtable()));
			int candidateCount = values.Count;
			for (int i = 0; i < candidateCount; i++)
			{
				if ((double)values[i] == value)
				{
					value = i + 1;
					break;
				}
			}
			return ValueFactory2.CreateDoubleValue(value);
		}
		// Mirrors the row case using columnKey and RightTable. Candidate arrays are read at
		// rowIndex, because column tables hold one value per row.
		case LayoutMode.Column:
		{
			if (columnKey.avfn() || columnKey[level] == 32767)
			{
				return ArgumentSentinels.Empty2;
			}
			int itemCount = columnKey.avfk();
			string fullKey = string.Empty;
			string prefix = string.Empty;
			int depth = -1;
			for (int i = 0; i < itemCount; i++)
			{
				int item = columnKey[i];
				if (item != 32767)
				{
					fullKey = fullKey + item + StringPool.Lookup(-187750772);
					depth++;
					if (i < level)
					{
						prefix = prefix + item + StringPool.Lookup(-187750772);
					}
				}
			}
			fullKey = fullKey.Substring(0, fullKey.Length - 1);
			Hashtable table = (Hashtable)RightTable.bqwv()[depth];
			ArrayList values = new ArrayList();
			IEnumerator enumerator = table.Keys.GetEnumerator();
			if (string.IsNullOrEmpty(prefix))
			{
				if (fullKey.IndexOf('#') == -1 && BranchCount > 1 && bque.ActiveFieldItem().bruc == LayoutMode.Column)
				{
					fullKey = fullKey + StringPool.Lookup(-188082798) + columnKey.avfp();
				}
				while (enumerator.MoveNext())
				{
					string key = (string)enumerator.Current;
					double candidate = ((double[])table[key])[rowIndex];
					if (fullKey.IndexOf('#') == -1)
					{
						if (!values.Contains(candidate) && candidate != 0.0)
						{
							values.Add(candidate);
						}
					}
					else
					{
						string suffix = fullKey.Substring(fullKey.LastIndexOf(StringPool.Lookup(-187750772)));
						if (key.EndsWith(suffix) && !values.Contains(candidate) && candidate != 0.0)
						{
							values.Add(candidate);
						}
					}
				}
				values.Sort(new isi(rankAscending, new Hashtable()));
				int rankCount = values.Count;
				for (int i = 0; i < rankCount; i++)
				{
					if ((double)values[i] == value)
					{
						value = i + 1;
						break;
					}
				}
				return ValueFactory2.CreateDoubleValue(value);
			}
			prefix = prefix.Substring(0, prefix.Length - 1);
			while (enumerator.MoveNext())
			{
				string key = (string)enumerator.Current;
				double candidate = ((double[])table[key])[rowIndex];
				string suffix = fullKey.Substring(fullKey.LastIndexOf('#'));
				bool matches = false;
				int partCount = fullKey.Split('#').Length;
				if ((partCount > level + 1 && key.EndsWith(suffix)) || partCount == level + 1)
				{
					matches = true;
				}
				if (key.StartsWith(prefix) && matches && !values.Contains(candidate) && candidate != 0.0)
				{
					values.Add(candidate);
				}
			}
			values.Sort(new isi(rankAscending, new Hashtable()));
			int candidateCount = values.Count;
			for (int i = 0; i < candidateCount; i++)
			{
				if ((double)values[i] == value)
				{
					value = i + 1;
					break;
				}
			}
			return ValueFactory2.CreateDoubleValue(value);
		}
		}
	}

	/// <summary>
	/// Returns false only when the key is not avfn(), item lies in [0, itemCount) for that level,
	/// and key[level] is a concrete item that differs from item. Example with itemCount 4: item 2
	/// and key[level] 3 give false, key[level] 2 gives true, and item 4 gives true.
	/// </summary>
	private bool IsCompatible(LayoutMode mode, DataRow2 key, int level, int item)
	{
		int itemCount = bque.amod(mode)[level].brxk();
		if (!key.avfn() && item >= 0 && item < itemCount)
		{
			if (key[level] != item)
			{
				return key[level] == 32767;
			}
			return true;
		}
		return true;
	}

	/// <summary>
	/// Computes the percent difference (current - base) / base at the same position for the base
	/// item chosen by field.brwy(). Example: base 50 and current 60 give 0.2.
	/// </summary>
	private Cell2 ComputeChange(Cell2 cell, ColumnInfo5 field, DataRow2 rowKey, DataRow2 columnKey, int rowIndex, int columnIndex)
	{
		double result = (cell.pef() ? 0.0 : ReadCostValue(cell));
		int fieldIndex = field.brww();
		int baseItem = field.brwy();
		// These special brwy() values are read as the previous and the next item, relative to the
		// current item at the base level.
		bool isPrevious = baseItem == 1048828 || baseItem == 32763;
		bool isNext = baseItem == 1048829 || baseItem == 32764;
		ColumnInfo5 baseField = bque.AllFields()[fieldIndex];
		int level = baseField.brxg();
		LayoutMode mode = baseField.bruc;
		if (mode != LayoutMode.Row && mode != LayoutMode.Column)
		{
			return SortKey.Constant5;
		}
		DataRow2 source = ((mode == LayoutMode.Row) ? rowKey : columnKey);
		// For next, the base is the item after the current one.
		if (isNext)
		{
			baseItem = source[level] + 1;
		}
		if (isPrevious)
		{
			// For previous the base is normally the item before, but it is the item after when
			// baseField.brwk() holds and brwm() does not.
			if (baseField.brwk() && !baseField.brwm())
			{
				baseItem = source[level] + 1;
			}
			else
			{
				baseItem = source[level] - 1;
			}
		}
		switch (mode)
		{
		case LayoutMode.Row:
		{
			// The computation goes on only when IsCompatible is false, meaning the base item is in
			// range and differs from a concrete current item. All other cases give Empty2.
			if (IsCompatible(mode, rowKey, level, baseItem))
			{
				return ArgumentSentinels.Empty2;
			}
			// Both keys share the items before the base level. The base key then takes baseItem
			// and the current key takes the current item at that level.
			string baseKey = string.Empty;
			string currentKey = string.Empty;
			for (int i = 0; i < level; i++)
			{
				int item = source[i];
				baseKey = baseKey + item + StringPool.Lookup(-187750772);
				currentKey = currentKey + item + StringPool.Lookup(-187750772);
			}
			baseKey = baseKey + baseItem + StringPool.Lookup(-187750772);
			string left = currentKey;
			int currentItem = source[level];
			currentKey = left + currentItem + StringPool.Lookup(-187750772);
			// levelKey is the base key cut at the base level. Looking it up in the level's table
			// confirms that the base item exists there; if it does not, SortKey.Constant5 is
			// returned.
			string levelKey = baseKey.Substring(0, baseKey.Length - 1);
			if (BranchCount > 1 && level < bque.ActiveFieldItem().brxg() && bque.ActiveFieldItem().bruc == LayoutMode.Row)
			{
				levelKey = levelKey + StringPool.Lookup(-188082798) + rowKey.avfp();
			}
			if (((Hashtable)LeftTable.bqwv()[level])[levelKey] == null)
			{
				return SortKey.Constant5;
			}
			// Both keys are extended with the deeper items until the first 32767. depth follows
			// along, so the lookup uses the table for the full key length.
			int itemCount = rowKey.avfk();
			int depth = level;
			for (int i = level + 1; i < itemCount; i++)
			{
				int item = source[i];
				if (item == 32767)
				{
					break;
				}
				baseKey = baseKey + item + StringPool.Lookup(-187750772);
				currentKey = currentKey + item + StringPool.Lookup(-187750772);
				depth++;
			}
			baseKey = baseKey.Substring(0, baseKey.Length - 1);
			currentKey = currentKey.Substring(0, currentKey.Length - 1);
			// The branch suffix is added only when avfm() holds, the active field lies on rows,
			// and the base level is above the active field's level.
			if (BranchCount > 1 && level < bque.ActiveFieldItem().brxg() && rowKey.avfm() && bque.ActiveFieldItem().bruc == LayoutMode.Row)
			{
				baseKey = baseKey + StringPool.Lookup(-188082798) + rowKey.avfp();
				currentKey = currentKey + StringPool.Lookup(-188082798) + rowKey.avfp();
			}
			Hashtable table = (Hashtable)LeftTable.bqwv()[depth];
			if (table[baseKey] == null)
			{
				return SortKey.Constant5;
			}
			// A sentinel cell yields SortKey.Constant7, checked only after the base entry is known
			// to exist.
			if (cell is ArgumentSentinels)
			{
				return SortKey.Constant7;
			}
			double baseValue = ((double[])table[baseKey])[columnIndex];
			// A zero base has no defined percent change, so Empty2 is returned before the
			// division.
			if (baseValue == 0.0)
			{
				return ArgumentSentinels.Empty2;
			}
			result = (((double[])table[currentKey])[columnIndex] - baseValue) / baseValue;
			break;
		}
		// Only the column layout reaches here, because other layouts returned earlier. It repeats
		// the row steps against columnKey and RightTable, indexed by rowIndex.
		default:
		{
			if (IsCompatible(mode, columnKey, level, baseItem))
			{
				return ArgumentSentinels.Empty2;
			}
			string baseKey = string.Empty;
			string currentKey = string.Empty;
			for (int i = 0; i < level; i++)
			{
				int item = source[i];
				baseKey = baseKey + item + StringPool.Lookup(-187750772);
				currentKey = currentKey + item + StringPool.Lookup(-187750772);
			}
			baseKey = baseKey + baseItem + StringPool.Lookup(-187750772);
			string left = currentKey;
			int currentItem = source[level];
			currentKey = left + currentItem + StringPool.Lookup(-187750772);
			string levelKey = baseKey.Substring(0, baseKey.Length - 1);
			if (BranchCount > 1 && level < bque.ActiveFieldItem().brxg() && bque.ActiveFieldItem().bruc == LayoutMode.Column)
			{
				levelKey = levelKey + StringPool.Lookup(-188082798) + rowKey.avfp();
			}
			if (((Hashtable)RightTable.bqwv()[level])[levelKey] == null)
			{
				return SortKey.Constant5;
			}
			int itemCount = columnKey.avfk();
			int depth = level;
			for (int i = level + 1; i < itemCount; i++)
			{
				int item = source[i];
				if (item == 32767)
				{
					break;
				}
				baseKey = baseKey + item + StringPool.Lookup(-187750772);
				currentKey = currentKey + item + StringPool.Lookup(-187750772);
				depth++;
			}
			baseKey = baseKey.Substring(0, baseKey.Length - 1);
			currentKey = currentKey.Substring(0, currentKey.Length - 1);
			if (BranchCount > 1 && level < bque.ActiveFieldItem().brxg() && columnKey.avfm() && bque.ActiveFieldItem().bruc == LayoutMode.Column)
			{
				baseKey = baseKey + StringPool.Lookup(-188082798) + rowKey.avfp();
				currentKey = currentKey + StringPool.Lookup(-188082798) + rowKey.avfp();
			}
			Hashtable table = (Hashtable)RightTable.bqwv()[depth];
			if (table[baseKey] == null)
			{
				return SortKey.Constant5;
			}
			if (cell is ArgumentSentinels)
			{
				return SortKey.Constant7;
			}
			double baseValue = ((double[])table[baseKey])[rowIndex];
			if (baseValue == 0.0)
			{
				return ArgumentSentinels.Empty2;
			}
			result = (((double[])table[currentKey])[rowIndex] - baseValue) / baseValue;
			break;
		}
		}
		return ValueFactory2.CreateDoubleValue(result);
	}

	/// <summary>
	/// Computes the current value minus the value at the same position for the fixed base item from
	/// field.brwy(). Example: current 60 and base 50 give 10. No previous or next mapping is
	/// applied here.
	/// </summary>
	private Cell2 ComputeDifference(Cell2 cell, ColumnInfo5 field, DataRow2 rowKey, DataRow2 columnKey, int rowIndex, int columnIndex)
	{
		double result = (cell.pef() ? 0.0 : ReadCostValue(cell));
		int fieldIndex = field.brww();
		int baseItem = field.brwy();
		ColumnInfo5 baseField = bque.AllFields()[fieldIndex];
		int level = baseField.brxg();
		LayoutMode mode = baseField.bruc;
		switch (mode)
		{
		default:
			return SortKey.Constant5;
		case LayoutMode.Row:
		{
			// A cell on the base item itself, with avfn(), or with 32767 at the level has no
			// difference and yields Empty2.
			if (rowKey.avfn() || rowKey[level] == baseItem || rowKey[level] == 32767)
			{
				return ArgumentSentinels.Empty2;
			}
			string baseKey = string.Empty;
			string currentKey = string.Empty;
			for (int i = 0; i < level; i++)
			{
				int item = rowKey[i];
				baseKey = baseKey + item + StringPool.Lookup(-187750772);
				currentKey = currentKey + item + StringPool.Lookup(-187750772);
			}
			baseKey = baseKey + baseItem + StringPool.Lookup(-187750772);
			string left = currentKey;
			int currentItem = rowKey[level];
			currentKey = left + currentItem + StringPool.Lookup(-187750772);
			string levelKey = baseKey.Substring(0, baseKey.Length - 1);
			if (BranchCount > 1 && level < bque.ActiveFieldItem().brxg() && bque.ActiveFieldItem().bruc == LayoutMode.Row)
			{
				levelKey = levelKey + StringPool.Lookup(-188082798) + rowKey.avfp();
			}
			if (((Hashtable)LeftTable.bqwv()[level])[levelKey] == null)
			{
				return SortKey.Constant5;
			}
			int itemCount = rowKey.avfk();
			int depth = level;
			for (int i = level + 1; i < itemCount; i++)
			{
				int item = rowKey[i];
				if (item == 32767)
				{
					break;
				}
				baseKey = baseKey + item + StringPool.Lookup(-187750772);
				currentKey = currentKey + item + StringPool.Lookup(-187750772);
				depth++;
			}
			baseKey = baseKey.Substring(0, baseKey.Length - 1);
			currentKey = currentKey.Substring(0, currentKey.Length - 1);
			if (BranchCount > 1 && level < bque.ActiveFieldItem().brxg() && rowKey.avfm() && bque.ActiveFieldItem().bruc == LayoutMode.Row)
			{
				baseKey = baseKey + StringPool.Lookup(-188082798) + rowKey.avfp();
				currentKey = currentKey + StringPool.Lookup(-188082798) + rowKey.avfp();
			}
			Hashtable table = (Hashtable)LeftTable.bqwv()[depth];
			if (table[baseKey] == null)
			{
				return SortKey.Constant5;
			}
			// Only subtraction is done, so a zero base value needs no guard.
			double[] baseValues = (double[])table[baseKey];
			result = ((double[])table[currentKey])[columnIndex] - baseValues[columnIndex];
			break;
		}
		case LayoutMode.Column:
		{
			if (columnKey.avfn() || columnKey[level] == baseItem || columnKey[level] == 32767)
			{
				return ArgumentSentinels.Empty2;
			}
			string baseKey = string.Empty;
			string currentKey = string.Empty;
			for (int i = 0; i < level; i++)
			{
				int item = columnKey[i];
				baseKey = baseKey + item + StringPool.Lookup(-187750772);
				currentKey = currentKey + item + StringPool.Lookup(-187750772);
			}
			baseKey = baseKey + baseItem + StringPool.Lookup(-187750772);
			string left = currentKey;
			int currentItem = columnKey[level];
			currentKey = left + currentItem + StringPool.Lookup(-187750772);
			string levelKey = baseKey.Substring(0, baseKey.Length - 1);
			if (BranchCount > 1 && level < bque.ActiveFieldItem().brxg() && bque.ActiveFieldItem().bruc == LayoutMode.Column)
			{
				levelKey = levelKey + StringPool.Lookup(-188082798) + rowKey.avfp();
			}
			if (((Hashtable)RightTable.bqwv()[level])[levelKey] == null)
			{
				return SortKey.Constant5;
			}
			int itemCount = columnKey.avfk();
			int depth = level;
			for (int i = level + 1; i < itemCount; i++)
			{
				int item = columnKey[i];
				if (item == 32767)
				{
					break;
				}
				baseKey = baseKey + item + StringPool.Lookup(-187750772);
				currentKey = currentKey + item + StringPool.Lookup(-187750772);
				depth++;
			}
			baseKey = baseKey.Substring(0, baseKey.Length - 1);
			currentKey = currentKey.Substring(0, currentKey.Length - 1);
			if (BranchCount > 1 && level < bque.ActiveFieldItem().brxg() && columnKey.avfm() && bque.ActiveFieldItem().bruc == LayoutMode.Column)
			{
				baseKey = baseKey + StringPool.Lookup(-188082798) + rowKey.avfp();
				currentKey = currentKey + StringPool.Lookup(-188082798) + rowKey.avfp();
			}
			Hashtable table = (Hashtable)RightTable.bqwv()[depth];
			if (table[baseKey] == null)
			{
				return SortKey.Constant5;
			}
			double[] baseValues = (double[])table[baseKey];
			result = ((double[])table[currentKey])[rowIndex] - baseValues[rowIndex];
			break;
		}
		}
		return ValueFactory2.CreateDoubleValue(result);
	}

	/// <summary>
	/// Gives a running total as a fraction of its group total. The cell value plus the earlier
	/// matching rows is divided by the sum of matching rows in the parent group. Example: group
	/// values 2, 3 and 5, with the cell on 3, give (3 + 2) / 10 = 0.5.
	/// </summary>
	private Cell2 ComputeAverage(Cell2 cell, ColumnInfo5 field, DataRow2 rowKey, DataRow2 columnKey, int rowIndex, int columnIndex)
	{
		double result = (cell.pef() ? 0.0 : ReadCostValue(cell));
		int fieldIndex = field.brww();
		ColumnInfo5 baseField = bque.AllFields()[fieldIndex];
		int level = baseField.brxg();
		LayoutMode mode = baseField.bruc;
		if (mode != LayoutMode.Row && mode != LayoutMode.Column)
		{
			return SortKey.Constant5;
		}
		if (mode == LayoutMode.Row)
		{
			if (rowKey.avfn() || rowKey[level] == 32767)
			{
				return ArgumentSentinels.Empty2;
			}
			// When the item below the base level is concrete, the cell sits deeper than the base
			// field and the share is 1.0. A sentinel cell is returned as is.
			if (level < RowCount - 1 && rowKey[level + 1] != 32767)
			{
				if (cell is ArgumentSentinels)
				{
					return cell;
				}
				result = 1.0;
				return ValueFactory2.CreateDoubleValue(result);
			}
			// Walks back from the row before the cell. A row matches when it equals rowKey at
			// every position except the base level and has a concrete item at that level.
			for (int i = rowIndex - 1; i >= 0; i--)
			{
				DataRow2 candidate = Fields[i];
				bool matches = true;
				int itemCount = rowKey.avfk();
				for (int j = 0; j < itemCount; j++)
				{
					if (j != level && candidate[j] != rowKey[j])
					{
						matches = false;
					}
					if (!matches)
					{
						break;
					}
				}
				if (matches && candidate[level] != 32767)
				{
					result += Values[i, columnIndex];
				}
			}
			double total = 0.0;
			// The group is bounded at the parent level, one above the base level and clamped to 0.
			int parentLevel = level - 1;
			if (parentLevel < 0)
			{
				parentLevel = 0;
			}
			int parentItem = rowKey[parentLevel];
			int first = -1;
			int last = -1;
			// first is the first row sharing rowKey's items 0..parentLevel, or row 0 when level is
			// 0. last is the row before the first one whose parent item differs. At level 0 it is
			// the second-to-last row. last is set only when such a row is found.
			for (int i = 0; i < Fields.Count; i++)
			{
				DataRow2 candidate = Fields[i];
				if (first < 0)
				{
					if (level != parentLevel && MatchesPrefix(candidate, rowKey, parentLevel) || level == parentLevel)
					{
						first = i;
					}
				}
				if (first >= 0 && ((level != parentLevel && candidate[parentLevel] != parentItem) || (level == parentLevel && i == Fields.Count - 1)))
				{
					last = i - 1;
					break;
				}
			}
			// Sums the group rows that pass the same match rule as the running-total scan.
			for (int i = first; i <= last; i++)
			{
				DataRow2 candidate = Fields[i];
				bool matches = true;
				int itemCount = rowKey.avfk();
				for (int j = 0; j < itemCount; j++)
				{
					if (j != level && candidate[j] != rowKey[j])
					{
						matches = false;
					}
					if (!matches)
					{
						break;
					}
				}
				if (matches && candidate[level] != 32767)
				{
					total += Values[i, columnIndex];
				}
			}
			// A zero total has no defined share, so the cell is left empty and no division by
			// zero takes place.
			if (total == 0.0)
			{
				return ArgumentSentinels.Empty2;
			}
			result /= total;
		}
		else
		{
			// Mirrors the row case along columns, using ColumnSources, ColumnCount and
			// Values[rowIndex, i].
			if (columnKey.avfn() || columnKey[level] == 32767)
			{
				return ArgumentSentinels.Empty2;
			}
			if (level < ColumnCount - 1 && columnKey[level + 1] != 32767)
			{
				if (cell is ArgumentSentinels)
				{
					return cell;
				}
				result = 1.0;
				return ValueFactory2.CreateDoubleValue(result);
			}
			for (int i = columnIndex - 1; i >= 0; i--)
			{
				DataRow2 candidate = ColumnSources[i];
				bool matches = true;
				int itemCount = columnKey.avfk();
				for (int j = 0; j < itemCount; j++)
				{
					if (j != level && candidate[j] != columnKey[j])
					{
						matches = false;
					}
					if (!matches)
					{
						break;
					}
				}
				if (matches && candidate[level] != 32767)
				{
					result += Values[rowIndex, i];
				}
			}
			double total = 0.0;
			int parentLevel = level - 1;
			if (parentLevel < 0)
			{
				parentLevel = 0;
			}
			int parentItem = columnKey[parentLevel];
			int first = -1;
			int last = -1;
			for (int i = 0; i < ColumnSources.Count; i++)
			{
				DataRow2 candidate = ColumnSources[i];
				if (first < 0)
				{
					if (level != parentLevel && MatchesPrefix(candidate, columnKey, parentLevel) || level == parentLevel)
					{
						first = i;
					}
				}
				if (first >= 0 && ((level != parentLevel && candidate[parentLevel] != parentItem) || (level == parentLevel && i == ColumnSources.Count - 1)))
				{
					last = i - 1;
					break;
				}
			}
			for (int i = first; i <= last; i++)
			{
				DataRow2 candidate = ColumnSources[i];
				bool matches = true;
				int itemCount = columnKey.avfk();
				for (int j = 0; j < itemCount; j++)
				{
					if (j != level && candidate[j] != columnKey[j])
					{
						matches = false;
					}
					if (!matches)
					{
						break;
					}
				}
				if (matches && candidate[level] != 32767)
				{
					total += Values[rowIndex, i];
				}
			}
			if (total == 0.0)
			{
				return ArgumentSentinels.Empty2;
			}
			result /= total;
		}
		return ValueFactory2.CreateDoubleValue(result);
	}

	/// <summary>
	/// Compares the two keys from position level down to 0 and fails on the first difference. A
	/// negative level compares nothing and returns true.
	/// </summary>
	private bool MatchesPrefix(DataRow2 first, DataRow2 second, int level)
	{
		for (int i = level; i >= 0; i--)
		{
			if (first[i] != second[i])
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Gives a running total: the cell value plus the value of every earlier row (or column) that
	/// equals the key everywhere except the base level. Example: earlier siblings 4 and 6 with cell
	/// 5 give 15. Because the other positions must all match, the total restarts in each parent
	/// group.
	/// </summary>
	private Cell2 ComputeSum(Cell2 cell, ColumnInfo5 field, DataRow2 rowKey, DataRow2 columnKey, int rowIndex, int columnIndex)
	{
		double result = (cell.pef() ? 0.0 : ReadCostValue(cell));
		int fieldIndex = field.brww();
		ColumnInfo5 baseField = bque.AllFields()[fieldIndex];
		int level = baseField.brxg();
		LayoutMode mode = baseField.bruc;
		if (mode != LayoutMode.Row && mode != LayoutMode.Column)
		{
			return SortKey.Constant5;
		}
		if (mode == LayoutMode.Row)
		{
			if (rowKey.avfn() || rowKey[level] == 32767)
			{
				return ArgumentSentinels.Empty2;
			}
			for (int i = rowIndex - 1; i >= 0; i--)
			{
				DataRow2 candidate = Fields[i];
				bool matches = true;
				int itemCount = rowKey.avfk();
				for (int j = 0; j < itemCount; j++)
				{
					if (j != level && candidate[j] != rowKey[j])
					{
						matches = false;
					}
					if (!matches)
					{
						break;
					}
				}
				if (matches && candidate[level] != 32767)
				{
					result += Values[i, columnIndex];
				}
			}
		}
		else
		{
			if (columnKey.avfn() || columnKey[level] == 32767)
			{
				return ArgumentSentinels.Empty2;
			}
			for (int i = columnIndex - 1; i >= 0; i--)
			{
				DataRow2 candidate = ColumnSources[i];
				bool matches = true;
				int itemCount = columnKey.avfk();
				for (int j = 0; j < itemCount; j++)
				{
					if (j != level && candidate[j] != columnKey[j])
					{
						matches = false;
					}
					if (!matches)
					{
						break;
					}
				}
				if (matches && candidate[level] != 32767)
				{
					result += Values[rowIndex, i];
				}
			}
		}
		return ValueFactory2.CreateDoubleValue(result);
	}

	/// <summary>
	/// Divides the cell value by the base item's value at the same position. The base item itself
	/// gives 1.0. Example: 30 against a base of 120 gives 0.25.
	/// </summary>
	private Cell2 ComputeShare(Cell2 cell, ColumnInfo5 field, DataRow2 rowKey, DataRow2 columnKey, int rowIndex, int columnIndex)
	{
		double result = (cell.pef() ? 0.0 : ReadCostValue(cell));
		int fieldIndex = field.brww();
		int baseItem = field.brwy();
		ColumnInfo5 baseField = bque.AllFields()[fieldIndex];
		int level = baseField.brxg();
		LayoutMode mode = baseField.bruc;
		if (mode != LayoutMode.Row && mode != LayoutMode.Column)
		{
			return SortKey.Constant5;
		}
		if (mode == LayoutMode.Row)
		{
			if (rowKey.avfn())
			{
				return ArgumentSentinels.Empty2;
			}
			if (rowKey[level] == baseItem)
			{
				if (cell is ArgumentSentinels)
				{
					return ArgumentSentinels.Empty2;
				}
				result = 1.0;
			}
			else
			{
				// The base key copies the items up to the first 32767 and substitutes baseItem at
				// the base level. depth counts those items. Example: items [1, 4, 32767], level 1
				// and base 2 give 1 and 2 joined, with depth 1.
				int depth = -1;
				string baseKey = string.Empty;
				for (int i = 0; i < rowKey.avfk(); i++)
				{
					int item = rowKey[i];
					if (item == 32767)
					{
						break;
					}
					depth++;
					baseKey = ((i == level) ? (baseKey + baseItem + StringPool.Lookup(-187750772)) : (baseKey + item + StringPool.Lookup(-187750772)));
				}
				baseKey = baseKey.Substring(0, baseKey.Length - 1);
				// With several branches and avfm(), the branch id from avfp() is appended when the
				// active field is on rows, so the key matches branch-specific entries.
				if (BranchCount > 1 && rowKey.avfm() && bque.ActiveFieldItem().bruc == LayoutMode.Row)
				{
					baseKey = baseKey + StringPool.Lookup(-188082798) + rowKey.avfp();
				}
				Hashtable table = (Hashtable)LeftTable.bqwv()[depth];
				if (table[baseKey] == null)
				{
					return SortKey.Constant5;
				}
				if (cell is ArgumentSentinels)
				{
					return SortKey.Constant7;
				}
				double baseValue = ((double[])table[baseKey])[columnIndex];
				// A zero base gives Empty2 rather than dividing.
				if (baseValue == 0.0)
				{
					return ArgumentSentinels.Empty2;
				}
				result /= baseValue;
			}
		}
		else
		{
			if (columnKey.avfn())
			{
				return ArgumentSentinels.Empty2;
			}
			if (columnKey[level] == baseItem)
			{
				if (cell is ArgumentSentinels)
				{
					return ArgumentSentinels.Empty2;
				}
				result = 1.0;
			}
			else
			{
				int depth = -1;
				string baseKey = string.Empty;
				for (int i = 0; i < columnKey.avfk(); i++)
				{
					int item = columnKey[i];
					if (item == 32767)
					{
						break;
					}
					depth++;
					baseKey = ((i == level) ? (baseKey + baseItem + StringPool.Lookup(-187750772)) : (baseKey + item + StringPool.Lookup(-187750772)));
				}
				baseKey = baseKey.Substring(0, baseKey.Length - 1);
				if (BranchCount > 1 && columnKey.avfm() && bque.ActiveFieldItem().bruc == LayoutMode.Column)
				{
					baseKey = baseKey + StringPool.Lookup(-188082798) + columnKey.avfp();
				}
				Hashtable table = (Hashtable)RightTable.bqwv()[depth];
				if (table[baseKey] == null)
				{
					return SortKey.Constant5;
				}
				if (cell is ArgumentSentinels)
				{
					return SortKey.Constant7;
				}
				double baseValue = ((double[])table[baseKey])[rowIndex];
				if (baseValue == 0.0)
				{
					return ArgumentSentinels.Empty2;
				}
				result /= baseValue;
			}
		}
		return ValueFactory2.CreateDoubleValue(result);
	}

	/// <summary>
	/// For keys with avfn() the result is 1.0, and for sentinel cells it is 0.0. Otherwise the
	/// result is a grand total divided by the total of rowKey's first item at columnIndex. Example:
	/// 200 over 50 gives 4.0. The cell value remains only when LeftTable is null with one branch or
	/// fewer.
	/// </summary>
	private Cell2 ComputeRatio(Cell2 cell, DataRow2 rowKey, DataRow2 columnKey, int columnIndex)
	{
		double result = (cell.pef() ? 0.0 : ReadCostValue(cell));
		if ((rowKey != null && rowKey.avfn()) || (columnKey != null && columnKey.avfn()))
		{
			result = 1.0;
		}
		else if (cell is ArgumentSentinels)
		{
			result = 0.0;
		}
		else if (BranchCount > 1)
		{
			double grandTotal;
			double[] rowTotals;
			// With several branches, the grand total is the last element of the branch's totals
			// array. That array comes from RightTable when the active field is on columns, and
			// from LeftTable otherwise.
			if (RightTable != null && bque.ActiveFieldItem().bruc == LayoutMode.Column)
			{
				double[] columnTotals = RightTable.bqwx()[columnKey.avfp()];
				grandTotal = columnTotals[columnTotals.Length - 1];
			}
			else
			{
				double[] branchTotals = LeftTable.bqwx()[rowKey.avfp()];
				grandTotal = branchTotals[branchTotals.Length - 1];
			}
			// The level-0 key is the first row item as text. The branch suffix is added only when
			// the active field lies on rows.
			string key = rowKey[0] + string.Empty;
			if (bque.ActiveFieldItem().bruc == LayoutMode.Row)
			{
				key = key + StringPool.Lookup(-188082798) + rowKey.avfp();
			}
			rowTotals = (double[])((Hashtable)LeftTable.bqwv()[0])[key];
			result = grandTotal / rowTotals[columnIndex];
		}
		else if (LeftTable != null)
		{
			// With a single branch, the grand total comes from LeftTable.bqwx()[0], and the row
			// total is keyed by the first item alone.
			double[] totals = LeftTable.bqwx()[0];
			double grandTotal = totals[totals.Length - 1];
			string key = rowKey[0] + string.Empty;
			double[] rowTotals = (double[])((Hashtable)LeftTable.bqwv()[0])[key];
			result = grandTotal / rowTotals[columnIndex];
		}
		return ValueFactory2.CreateDoubleValue(result);
	}
}
