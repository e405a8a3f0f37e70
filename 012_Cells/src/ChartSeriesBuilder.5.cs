/*
 * Builds the row and column entry lists of a layout from trees of field items and computes the
 * values shown in its cells. InitializePaths creates one int[] path per axis: four header slots,
 * then one slot per field. It passes that path to WalkTree, which changes it depth-first and
 * appends it through AddPathEntry to PendingFields; UpdateBounds then sizes the layout from the
 * resulting lists. The Apply*Cost methods divide a cell value by totals looked up in LeftTable or
 * RightTable. ComputeCandidateCost narrows candidate records through a chain of rule formulas held
 * in bque.Source and aggregates the records that remain.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed partial class ChartSeriesBuilder
{
	/// <summary>
	/// Divides the cell value by the matching total from LeftTable and returns
	/// ArgumentSentinels.Empty2 where that total is zero or the case has nothing to show. The first
	/// branch handles more than one branch with the active field on rows. It keys totals by the
	/// row's item path plus avfp(). The second branch keys them by the item path alone.
	/// </summary>
	private Cell2 ApplyLeftCost(Cell2 value, DataRow2 row, int index)
	{
		// A value for which pef() holds counts as 0 and is never read.
		double result = (value.pef() ? 0.0 : this.ReadCostValue(value));
		bool isEmpty = false;
		// In multi-branch row mode the lookup key must also carry the row's avfp() value, because
		// totals are kept separately for each branch.
		if (this.BranchCount > 1 && this.bque.ActiveFieldItem().bruc == LayoutMode.Row)
		{
			int activeLevel = this.bque.ActiveFieldItem().brxg();
			if (row.avfg() <= 0)
			{
				isEmpty = true;
			}
			else
			{
				string key = string.Empty;
				int depth = row.avfg();
				// A depth at or past the active field's level is lowered by one. Both the key
				// length and the table index depth - 1 use the lowered depth.
				if (depth >= activeLevel)
				{
					depth--;
				}
				for (int i = 0; i < depth; i++)
				{
					// The key is each row item index followed by a pooled separator string. For
					// depth 2 with items 3 and 5 it is 3, separator, 5, separator.
					key = string.Concat(key, row[i].ToString(), StringPool.Lookup(-187750772));
				}
				key = string.Concat(key, StringPool.Lookup(-187799614), row.avfp().ToString());
				// bqwv() holds one Hashtable per depth, so index depth - 1 picks the table for
				// this key length. A key missing from it gives null, and reading totals[index]
				// then throws.
				double[] totals = (double[])((Hashtable)this.LeftTable.bqwv()[depth - 1])[key];
				if (totals[index] == 0)
				{
					isEmpty = true;
				}
				else if (!row.avfm())
				{
					result /= totals[index];
				}
				else if (!(value is ArgumentSentinels))
				{
					result = 1;
				}
				else
				{
					isEmpty = true;
				}
			}
		}
		else
		{
			int depth = row.avfg();
			// For plain rows shallower than the last row field, depth is raised by counting
			// earlier fields where brxd() is false and the item is not 65534. For example, with
			// depth 0 and RowCount 3 the limit is 2, and two qualifying fields make depth 2.
			if (!row.avfm() && !row.avfn() && depth < this.RowCount - 1)
			{
				int limit = (depth != 0 ? depth : this.RowCount - 1);
				for (int i = 0; i < limit; i++)
				{
					if (!this.bque.RowFields()[i].brxd() && row[i] != 65534)
					{
						depth++;
					}
				}
			}
			// With no depth left there is no parent total. The cell becomes 1 unless the value is
			// a sentinel or avfn() holds, either of which makes it empty.
			if (depth <= 0)
			{
				isEmpty = (value is ArgumentSentinels ? true : row.avfn());
				if (!isEmpty)
				{
					result = 1;
				}
			}
			else
			{
				string key = string.Empty;
				for (int i = 0; i < depth; i++)
				{
					key = string.Concat(key, row[i].ToString(), StringPool.Lookup(-187750772));
				}
				// Dropping the last character removes the tail that the loop's final append left
				// on the key. This form of the key has no branch suffix.
				key = key.Substring(0, key.Length - 1);
				double[] totals = (double[])((Hashtable)this.LeftTable.bqwv()[depth - 1])[key];
				if (totals[index] == 0)
				{
					isEmpty = true;
				}
				else if (!row.avfm())
				{
					result /= totals[index];
				}
				else if (!(value is ArgumentSentinels))
				{
					result = 1;
				}
				else
				{
					isEmpty = true;
				}
			}
		}
		if (isEmpty)
		{
			return ArgumentSentinels.Empty2;
		}
		return ValueFactory2.CreateDoubleValue(result);
	}

	/// <summary>
	/// Divides by one total row of LeftTable, with no depth-based key. Row 0 is used unless more
	/// than one branch exists and the active field is on rows; in that case the row's avfp() picks
	/// the row. With LeftTable null, the value passes through unchanged.
	/// </summary>
	private Cell2 ApplyMiddleCost(Cell2 value, DataRow2 row, int index)
	{
		double result = (value.pef() ? 0.0 : this.ReadCostValue(value));
		if (this.LeftTable != null)
		{
			double[] totals = null;
			if (this.BranchCount <= 1 || this.bque.ActiveFieldItem().bruc != LayoutMode.Row)
			{
				totals = this.LeftTable.bqwx()[0];
				result /= totals[index];
			}
			else
			{
				totals = this.LeftTable.bqwx()[row.avfp()];
				result /= totals[index];
			}
		}
		return ValueFactory2.CreateDoubleValue(result);
	}

	/// <summary>
	/// Mirrors ApplyMiddleCost on RightTable. Here the per-branch row is chosen only when the
	/// active field is on columns.
	/// </summary>
	private Cell2 ApplyRightCost(Cell2 value, DataRow2 row, int index)
	{
		double result = (value.pef() ? 0.0 : this.ReadCostValue(value));
		if (this.RightTable != null)
		{
			double[] totals = null;
			if (this.BranchCount <= 1 || this.bque.ActiveFieldItem().bruc != LayoutMode.Column)
			{
				totals = this.RightTable.bqwx()[0];
				result /= totals[index];
			}
			else
			{
				totals = this.RightTable.bqwx()[row.avfp()];
				result /= totals[index];
			}
		}
		return ValueFactory2.CreateDoubleValue(result);
	}

	/// <summary>
	/// Column-side counterpart of ApplyLeftCost over RightTable. It always divides when the total
	/// is nonzero; there is no avfm() shortcut and no depth expansion. At depth 0 or less it takes
	/// the top-level totals directly: row avfp() in multi-branch column mode, otherwise row 0.
	/// </summary>
	private Cell2 ApplyBackwardCost(Cell2 value, DataRow2 row, int index)
	{
		double result = (value.pef() ? 0.0 : this.ReadCostValue(value));
		bool isEmpty = false;
		if (this.BranchCount > 1 && this.bque.ActiveFieldItem().bruc == LayoutMode.Column)
		{
			int activeLevel = this.bque.ActiveFieldItem().brxg();
			if (row.avfg() <= 0)
			{
				double[] totals = this.RightTable.bqwx()[row.avfp()];
				if (totals[index] == 0)
				{
					isEmpty = true;
				}
				else
				{
					result /= totals[index];
				}
			}
			else
			{
				string key = string.Empty;
				int depth = row.avfg();
				// Same depth lowering as in ApplyLeftCost, so key construction matches the way the
				// totals tables were keyed there.
				if (depth >= activeLevel)
				{
					depth--;
				}
				for (int i = 0; i < depth; i++)
				{
					key = string.Concat(key, row[i].ToString(), StringPool.Lookup(-187750772));
				}
				key = string.Concat(key, StringPool.Lookup(-187799614), row.avfp().ToString());
				double[] totals = (double[])((Hashtable)this.RightTable.bqwv()[depth - 1])[key];
				if (totals[index] == 0)
				{
					isEmpty = true;
				}
				else
				{
					result /= totals[index];
				}
			}
		}
		else
		{
			int depth = row.avfg();
			if (depth <= 0)
			{
				double[] totals = this.RightTable.bqwx()[0];
				if (totals[index] == 0)
				{
					isEmpty = true;
				}
				else
				{
					result /= totals[index];
				}
			}
			else
			{
				string key = string.Empty;
				for (int i = 0; i < depth; i++)
				{
					key = string.Concat(key, row[i].ToString(), StringPool.Lookup(-187750772));
				}
				// Strips the final character appended by the loop, as in ApplyLeftCost's
				// non-branch key.
				key = key.Substring(0, key.Length - 1);
				double[] totals = (double[])((Hashtable)this.RightTable.bqwv()[depth - 1])[key];
				if (totals[index] == 0)
				{
					isEmpty = true;
				}
				else
				{
					result /= totals[index];
				}
			}
		}
		if (isEmpty)
		{
			return ArgumentSentinels.Empty2;
		}
		return ValueFactory2.CreateDoubleValue(result);
	}

	/// <summary>
	/// Like ApplyBackwardCost but over LeftTable with the active field on rows. Depth expansion
	/// happens only when depth is exactly 0, and it scans every row field except the last.
	/// </summary>
	private Cell2 ApplyAlternateCost(Cell2 value, DataRow2 row, int index)
	{
		double result = (value.pef() ? 0.0 : this.ReadCostValue(value));
		bool isEmpty = false;
		if (this.BranchCount > 1 && this.bque.ActiveFieldItem().bruc == LayoutMode.Row)
		{
			int activeLevel = this.bque.ActiveFieldItem().brxg();
			if (row.avfg() <= 0)
			{
				double[] totals = this.LeftTable.bqwx()[row.avfp()];
				if (totals[index] == 0)
				{
					isEmpty = true;
				}
				else
				{
					result /= totals[index];
				}
			}
			else
			{
				string key = string.Empty;
				int depth = row.avfg();
				if (depth >= activeLevel)
				{
					depth--;
				}
				for (int i = 0; i < depth; i++)
				{
					key = string.Concat(key, row[i].ToString(), StringPool.Lookup(-187750772));
				}
				key = string.Concat(key, StringPool.Lookup(-187799614), row.avfp().ToString());
				double[] totals = (double[])((Hashtable)this.LeftTable.bqwv()[depth - 1])[key];
				if (totals[index] == 0)
				{
					isEmpty = true;
				}
				else
				{
					result /= totals[index];
				}
			}
		}
		else
		{
			int depth = row.avfg();
			// Only a row at depth 0 that is neither avfm() nor avfn() gets its depth counted from
			// qualifying earlier fields. For example, with RowCount 4 and items at fields 0 and 2
			// set, depth becomes 2.
			if (depth == 0 && !row.avfm() && !row.avfn())
			{
				for (int i = 0; i < this.RowCount - 1; i++)
				{
					if (!this.bque.RowFields()[i].brxd() && row[i] != 65534)
					{
						depth++;
					}
				}
			}
			if (depth <= 0)
			{
				// Depth still 0 means the grand total row 0 of LeftTable is the divisor.
				double[] totals = this.LeftTable.bqwx()[0];
				if (totals[index] == 0)
				{
					isEmpty = true;
				}
				else
				{
					result /= totals[index];
				}
			}
			else
			{
				string key = string.Empty;
				for (int i = 0; i < depth; i++)
				{
					key = string.Concat(key, row[i].ToString(), StringPool.Lookup(-187750772));
				}
				key = key.Substring(0, key.Length - 1);
				double[] totals = (double[])((Hashtable)this.LeftTable.bqwv()[depth - 1])[key];
				if (totals[index] == 0)
				{
					isEmpty = true;
				}
				else
				{
					result /= totals[index];
				}
			}
		}
		if (isEmpty)
		{
			return ArgumentSentinels.Empty2;
		}
		return ValueFactory2.CreateDoubleValue(result);
	}

	/// <summary>
	/// Divides by the last element of a totals row, taken from RightTable via the column's avfp()
	/// in multi-branch column mode, or else from LeftTable via the row's avfp(). A zero total
	/// returns ErrorValue.DivByZero instead of the empty sentinel the other cost methods use. With
	/// neither table available, the value is returned undivided.
	/// </summary>
	private Cell2 ApplyPairCost(Cell2 value, DataRow2 row, DataRow2 column)
	{
		double result = (value.pef() ? 0.0 : this.ReadCostValue(value));
		if (this.BranchCount > 1 && this.bque.ActiveFieldItem().bruc == LayoutMode.Column && this.RightTable != null)
		{
			double[] totals = this.RightTable.bqwx()[column.avfp()];
			if (totals[totals.Length - 1] == 0)
			{
				return ErrorValue.DivByZero;
			}
			result /= totals[totals.Length - 1];
		}
		else if (this.LeftTable != null)
		{
			double[] totals = this.LeftTable.bqwx()[row.avfp()];
			if (totals[totals.Length - 1] == 0)
			{
				return ErrorValue.DivByZero;
			}
			result /= totals[totals.Length - 1];
		}
		return ValueFactory2.CreateDoubleValue(result);
	}

	/// <summary>
	/// Converts the boxed cell content to a double. A non-string must be a boxed double for the
	/// unboxing cast to succeed; any other boxed type throws InvalidCastException. A string equal
	/// to the pooled constant yields 0, and any other string goes through ColorCodec.agro.
	/// </summary>
	private double ReadCostValue(Cell2 value)
	{
		object boxed = value.pee();
		if (!(boxed is string))
		{
			return (double)boxed;
		}
		string text = (string)boxed;
		if (text == StringPool.Lookup(-187815500))
		{
			return 0;
		}
		return ColorCodec.agro(text);
	}

	/// <summary>
	/// Recursive narrowing over bque.Source: afdu is the filter list, afdv the current position in
	/// it, and afdw the candidates still in play. Each level keeps only candidates that match the
	/// token at tokenIndex, then recurses with the formula's admo token index. For example, with
	/// three filters, positions 0 and 1 narrow the list and position 2 narrows it again and
	/// aggregates.
	/// </summary>
	internal Cell2 ComputeCandidateCost(int tokenIndex, EvalContext context)
	{
		// Without a field (afdt), without a filter list, or with the position already past its
		// end, there is nothing to aggregate.
		if (this.bque.Source.afdt == null || this.bque.Source.afdu == null || this.bque.Source.afdv >= this.bque.Source.afdu.Count)
		{
			return ArgumentSentinels.Empty2;
		}
		List<Candidate> candidates = this.bque.Source.afdw;
		FilterList filters = this.bque.Source.afdu;
		int position = this.bque.Source.afdv;
		// Every position but the last narrows the candidates and recurses; only the last one
		// aggregates.
		if (position < filters.Count - 1)
		{
			CellFormula formula = filters[position];
			List<Candidate> matched = new List<Candidate>();
			Polyline rules = formula.Tokens[tokenIndex];
			for (int i = 0; i < candidates.Count; i++)
			{
				Candidate candidate = candidates[i];
				bool found = false;
				Requirement requirement = rules.EnsureEntries();
				int ruleCount = requirement.Count;
				for (int j = 0; j < ruleCount; j++)
				{
					Rgb16Color rule = requirement[j];
					// A candidate matches when, for any rule, its akqr entry at index rule.Red,
					// read through vvu() and cast to ushort, equals rule.Green. One matching rule
					// is enough.
					if ((ushort)candidate.akqr[(int)rule.Red].vvu() == rule.Green)
					{
						found = true;
						break;
					}
				}
				if (found)
				{
					matched.Add(candidate);
				}
			}
			// The shared Source state is advanced for the recursive call and restored straight
			// after it. Without the restore, the caller and later sibling evaluations would see
			// the narrowed list and the wrong position.
			this.bque.Source.afdv = position + 1;
			this.bque.Source.afdw = matched;
			Cell2 result = this.ComputeCandidateCost(formula.admo, context);
			this.bque.Source.afdv = position;
			this.bque.Source.afdw = candidates;
			return result;
		}
		Polyline lastRules = filters[position].Tokens[tokenIndex];
		List<Candidate> selected = new List<Candidate>();
		for (int i = 0; i < candidates.Count; i++)
		{
			Candidate candidate = candidates[i];
			bool found = false;
			Requirement requirement = lastRules.EnsureEntries();
			int ruleCount = requirement.Count;
			for (int j = 0; j < ruleCount; j++)
			{
				Rgb16Color rule = requirement[j];
				if ((ushort)candidate.akqr[(int)rule.Red].vvu() == rule.Green)
				{
					found = true;
					break;
				}
			}
			if (found)
			{
				selected.Add(candidate);
			}
		}
		int count = 0;
		bool isNumeric = false;
		// The field whose values are aggregated is looked up in AllFields through afdt.utb(). The
		// selected candidates' values are collected and passed with their count and numeric flag
		// to AggregateFunctions.Evaluate.
		ColumnInfo5 field = this.bque.AllFields()[this.bque.Source.afdt.utb()];
		ArrayList values = ValueKinds.CollectColumnValues(selected, false, field, this.bqun, default(ColumnInfo), this.bque.Source, out count, out isNumeric);
		return AggregateFunctions.Evaluate(default(ColumnInfo), count, values, isNumeric);
	}

	/// <summary>
	/// Removes, in place, each candidate that matches no rule in any token of the formula, and
	/// returns the same list instance. The i-- after RemoveAt keeps the element that shifted into
	/// slot i from being skipped.
	/// </summary>
	private List<Candidate> FilterCandidates(List<Candidate> candidates, CellFormula formula)
	{
		ItemCollection3 tokens = formula.Tokens;
		int tokenCount = tokens.Count;
		for (int i = 0; i < candidates.Count; i++)
		{
			Candidate candidate = candidates[i];
			bool found = false;
			for (int j = 0; j < tokenCount; j++)
			{
				Requirement requirement = tokens[j].EnsureEntries();
				int ruleCount = requirement.Count;
				for (int k = 0; k < ruleCount; k++)
				{
					Rgb16Color rule = requirement[k];
					if ((ushort)candidate.akqr[(int)rule.Red].vvu() == rule.Green)
					{
						found = true;
						break;
					}
				}
				if (found)
				{
					break;
				}
			}
			if (!found)
			{
				candidates.RemoveAt(i);
				i--;
			}
		}
		return candidates;
	}

	/// <summary>
	/// Loads the field, filter list, start position and candidate list into bque.Source, then
	/// starts ComputeCandidateCost from the formula's admo token. The bcvn(this) and bcvn(null)
	/// calls bracket the evaluation.
	/// </summary>
	private Cell2 EvaluateWithContext(CellFormula formula, FilterList filters, int position, ColumnInfo5 field, List<Candidate> candidates, EvalContext context)
	{
		this.bquf.aihd().bcvn(this);
		this.bque.Source.afdt = field.brua.brtx;
		this.bque.Source.afdu = filters;
		this.bque.Source.afdv = position;
		this.bque.Source.afdw = candidates;
		Cell2 result = this.ComputeCandidateCost(formula.admo, context);
		this.bquf.aihd().bcvn(null);
		return result;
	}

	/// <summary>
	/// Walks the row's levels from avfj() - 1 down to 0, so filters are added in order from the
	/// deepest level upward. Slots holding 32767 are skipped, as are items whose FindMatch returns
	/// null.
	/// </summary>
	private FilterList BuildRuleChain(DataRow2 row, CacheItemStore fields)
	{
		FilterList filters = new FilterList();
		for (int i = row.avfj() - 1; i >= 0; i--)
		{
			int itemIndex = row[i];
			if (itemIndex == 32767)
			{
				continue;
			}
			CellFormula formula = fields[i].brux()[itemIndex].FindMatch();
			if (formula != null)
			{
				filters.axtw(formula);
			}
		}
		return filters;
	}

	/// <summary>
	/// Returns true as soon as any set level of the row refers to an item for which IsChecked()
	/// holds. A null row, null fields, or a row for which avfl() holds yields false.
	/// </summary>
	private bool HasRuleMatch(DataRow2 row, CacheItemStore fields)
	{
		if (row == null || fields == null || row.avfl())
		{
			return false;
		}
		for (int i = row.avfj() - 1; i >= 0; i--)
		{
			int itemIndex = row[i];
			if (itemIndex == 32767)
			{
				continue;
			}
			if (fields[i].brux()[itemIndex].IsChecked())
			{
				return true;
			}
		}
		return false;
	}

	private void AddPathEntry(int[] path, List<Candidate> candidates)
	{
		// The walkers pass the same path array on every call and keep changing it after each entry
		// is added.
		this.PendingFields.Add(new DataRow2(path, true, candidates));
	}

	/// <summary>
	/// Builds the row entries from LeftRoot and the column entries from bquk, then sizes Values.
	/// The row pass runs first and the column pass second. Each pass rebinds PendingFields, so
	/// entries added by WalkTree land in that axis's list.
	/// </summary>
	private void InitializePaths(EvalContext context)
	{
		bool hasDataField = false;
		if (this.RowCount > 0)
		{
			// Slots 0 to 3 are header values; slot 4 + i holds the item index chosen for field i,
			// and 32767 marks a slot that is not set.
			int[] path = new int[4 + this.RowCount];
			for (int i = 0; i < this.RowCount; i++)
			{
				if (this.bque.RowFields()[i].brxf())
				{
					hasDataField = true;
				}
				path[4 + i] = 32767;
			}
			if (this.Mode == LayoutMode.Row)
			{
				// Bit value 4096 in path[3] marks entries on the axis that matches Mode. The mask
				// 65025 used later keeps this bit, because it clears only bits 1 to 8 and bits 16
				// and up.
				path[3] = path[3] | 4096;
			}
			List<DataRow2> rows = new List<DataRow2>();
			this.PendingFields = rows;
			this.bque.Columns = rows;
			// The same new list becomes PendingFields, bque.Columns and Fields, so WalkTree's
			// appends are visible through all three.
			this.Fields = this.PendingFields;
			this.bque.RowFields().cbmp();
			this.WalkTree(this.LeftRoot, this.bque.RowFields(), path, 0, hasDataField, context);
		}
		else
		{
			List<DataRow2> rows = new List<DataRow2>();
			this.PendingFields = rows;
			this.bque.Columns = rows;
			if (this.bque.ColumnFields().cbmm() > 0 || this.bque.DataFields().cbmm() > 0)
			{
				// An axis with no fields still gets one placeholder entry with a bare four-slot
				// path when the other axis or the data fields have fields.
				this.bque.Columns.Add(new DataRow2(new int[4], false, null));
			}
		}
		hasDataField = false;
		if (this.ColumnCount > 0)
		{
			int[] path = new int[4 + this.ColumnCount];
			for (int j = 0; j < this.ColumnCount; j++)
			{
				if (this.bque.ColumnFields()[j].brxf())
				{
					hasDataField = true;
				}
				path[4 + j] = 32767;
			}
			if (this.Mode == LayoutMode.Column)
			{
				path[3] = path[3] | 4096;
			}
			List<DataRow2> columns = new List<DataRow2>();
			this.PendingFields = columns;
			this.bque.amld = columns;
			this.ColumnSources = this.PendingFields;
			this.bque.ColumnFields().cbmp();
			this.WalkTree(this.bquk, this.bque.ColumnFields(), path, 0, hasDataField, context);
		}
		else
		{
			List<DataRow2> columns = new List<DataRow2>();
			this.PendingFields = columns;
			this.bque.amld = columns;
			if (this.bque.RowFields().cbmm() > 0 || this.bque.DataFields().cbmm() > 0)
			{
				this.bque.amld.Add(new DataRow2(new int[4], false, null));
			}
		}
		if (this.Fields != null && this.Fields.Count > 0 || this.ColumnSources != null && this.ColumnSources.Count > 0)
		{
			// Each dimension is at least 1. For example, 5 row entries and no column entries give
			// a 5 by 1 Values array; with both lists empty, Values is null.
			int rowTotal = (this.Fields == null || this.Fields.Count == 0 ? 1 : this.Fields.Count);
			int columnTotal = (this.ColumnSources == null || this.ColumnSources.Count == 0 ? 1 : this.ColumnSources.Count);
			this.Values = new double[rowTotal, columnTotal];
			return;
		}
		this.Values = null;
	}

	/// <summary>
	/// Sets the layout's edges (Right, Bottom, DataLeft, amli, amlk) from the anchor at amle and
	/// Top. An empty layout takes one of two fixed sizes, chosen by legacy compatibility.
	/// </summary>
	internal void UpdateBounds()
	{
		int left = this.bque.amle;
		int top = this.bque.Top;
		if (this.IsEmpty)
		{
			if (!this.bqui.IsLegacyCompatibility())
			{
				this.bque.Right = left + 13;
				this.bque.Bottom = top + 6;
				this.bque.DataLeft = left + 1;
				this.bque.amli = left + 1;
				this.bque.amlk = top + 1;
				return;
			}
			this.bque.Right = left + 17;
			this.bque.Bottom = top + 2;
			this.bque.DataLeft = left + 1;
			this.bque.amli = left + 1;
			this.bque.amlk = top + 1;
			return;
		}
		int firstColumn = left + 1;
		// firstColumn stays at left + 1 without checks in the compact, non-legacy case with only
		// row fields and no branches. Otherwise it moves back to left when no label column is
		// needed.
		if (this.Environment.bcwg().IsLegacyCompatibility() || this.bque.GetKind() != ChartType3.Compact || this.ColumnCount != 0 || this.RowCount == 0 || this.BranchCount != 0)
		{
			bool rowLabels = this.bque.ampf() && this.RowCount > 0 && (this.bque.ActiveFieldItem() == null || this.bque.ActiveFieldItem() != null && this.bque.ActiveFieldItem().bruc != LayoutMode.Row);
			bool multipleColumns = this.ColumnCount > 1 && this.bque.IsVisibleFlag();
			bool singleColumn = this.ColumnCount == 1 && this.bque.ColumnFields()[0].bruj != -2 && this.bque.ColumnFields()[0].bruj != 65534;
			bool singleDataColumn = this.ColumnCount == 1 && (this.bque.ColumnFields()[0].bruj == -2 || this.bque.ColumnFields()[0].bruj == 65534) && !this.bque.IsDrawn;
			if (!(rowLabels || multipleColumns || singleColumn || singleDataColumn))
			{
				firstColumn = left;
			}
		}
		// With HasLeftBranch set, the column entries in amld drive Bottom and the row entries in
		// Columns drive Right. The path without it stacks BranchCount rows below amlk.
		if (this.HasLeftBranch)
		{
			if (this.BranchCount == 0 && !this.bque.IsProtected())
			{
				this.bque.Right = left + 13;
				this.bque.Bottom = top + this.bquy + 5;
				this.bque.amli = firstColumn;
				this.bque.DataLeft = left + (this.ColumnCount == 0 ? 1 : this.ColumnCount);
				this.bque.amlk = top + this.bquy;
				return;
			}
			if (!this.bque.ampf() && this.RowCount == 0 && this.ColumnCount == 1 && this.bque.ColumnFields()[0].bruj < 0)
			{
				this.bque.amlk = top;
			}
			else
			{
				this.bque.amlk = top + this.bquy;
			}
			if (this.ColumnCount == 0 && (this.bque.ampf() || !this.bqui.IsLegacyCompatibility()) && (this.bque.ActiveFieldItem() == null || this.bque.ActiveFieldItem().bruc != LayoutMode.Row))
			{
				this.bque.amli = firstColumn + 1;
			}
			else
			{
				this.bque.amli = firstColumn;
				if (this.ColumnCount == 0 && (this.bque.ActiveFieldItem() == null && !this.bque.ampf() || this.bque.ActiveFieldItem() != null && this.bque.ActiveFieldItem().bruc == LayoutMode.Row && (this.bque.ampf() || this.bque.IsPrintable)))
				{
					this.bque.amli++;
				}
			}
			if (this.ColumnCount != 0)
			{
				// Bottom covers one line per column entry. For example, amlk 5 and three entries
				// give Bottom 7; an empty amld falls back to ColumnCount lines.
				this.bque.Bottom = this.bque.amlk + this.bque.amld.Count - 1;
				if (this.bque.amld.Count == 0)
				{
					this.bque.Bottom = this.bque.amlk + this.ColumnCount - 1;
				}
				if ((this.bque.IsVisibleFlag() && (this.BranchCount == 0 || this.BranchCount >= 2) || this.bque.IsSuppressed || this.BranchCount == 1) && (this.bque.ActiveFieldItem() == null || this.bque.ActiveFieldItem() != null && this.bque.ActiveFieldItem().bruc != LayoutMode.Column && this.bque.IsVisibleFlag() || this.ColumnCount > 1 || this.bque.ampf() || !this.bque.IsDrawn && this.bque.IsVisibleFlag() && this.ColumnCount == 1 && this.bque.ActiveFieldItem() != null && this.bque.ActiveFieldItem().bruc == LayoutMode.Column))
				{
					this.bque.DataLeft = left + this.ColumnCount + 1;
				}
				else
				{
					this.bque.DataLeft = left + this.ColumnCount;
				}
			}
			else
			{
				if (this.BranchCount == 0 && this.bque.ampf())
				{
					this.bque.Bottom = this.bque.amlk + 6;
				}
				else if (this.bquy != 0 && this.BranchCount == 0 && this.ColumnCount == 0)
				{
					this.bque.Bottom = this.bque.amlk - 1;
				}
				else
				{
					this.bque.Bottom = this.bque.amlk;
				}
				if (!this.bque.ampf() && (this.bqui.GetFormat() == DocumentFormat2.Xlsx || this.bqui.GetFormat() == DocumentFormat2.Xltx) || this.bque.ActiveFieldItem() != null && this.bque.ActiveFieldItem().bruc == LayoutMode.Row)
				{
					this.bque.DataLeft = firstColumn;
					if (this.ColumnCount == 0 && (this.bque.ActiveFieldItem() == null && !this.bque.ampf() || this.bque.ActiveFieldItem() != null && this.bque.ActiveFieldItem().bruc == LayoutMode.Row && (this.bque.ampf() || this.bque.IsPrintable)))
					{
						this.bque.DataLeft++;
					}
				}
				else
				{
					this.bque.DataLeft = firstColumn + 1;
				}
			}
			if (this.RowCount != 0)
			{
				// Right spans one column per row-axis entry, counted from DataLeft.
				this.bque.Right = this.bque.DataLeft + this.bque.Columns.Count - 1;
				return;
			}
			if (this.BranchCount == 0)
			{
				this.bque.Right = this.bque.DataLeft + 13;
				return;
			}
			this.bque.Right = this.bque.DataLeft;
			return;
		}
		if (this.BranchCount == 0 && !this.bque.IsProtected())
		{
			this.bque.Right = left + 13;
			this.bque.DataLeft = firstColumn;
			this.bque.amli = firstColumn;
			this.bque.amlk = top + this.bquy;
			this.bque.Bottom = top + 5 + this.bquy;
			return;
		}
		// Worked case: top 10, bquy 1, BranchCount 3, left 0 and four row entries give amlk 11,
		// Bottom 13, DataLeft 1 and Right 4.
		this.bque.amlk = top + this.bquy;
		this.bque.amli = firstColumn;
		this.bque.Bottom = this.bque.amlk + (this.BranchCount == 0 ? 0 : this.BranchCount - 1);
		this.bque.DataLeft = left + 1;
		if (this.RowCount != 0)
		{
			this.bque.Right = this.bque.DataLeft + this.bque.Columns.Count - 1;
			return;
		}
		this.bque.Right = this.bque.DataLeft;
	}

	/// <summary>
	/// True if any item is checked but not open; an empty collection yields false.
	/// </summary>
	private bool HasRequiredSymbol(PivotItemCollection items)
	{
		NavigationItem item = null;
		for (int i = 0; i < items.GetCount(); i++)
		{
			item = items[i];
			if (item.IsChecked() && !item.IsOpen())
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Depth-first walk over the CellBinding tree, where level indexes into fields and path slot 4
	/// + level records the current child's alns value. Leaves add an entry directly. Selected
	/// children add entries without descending. Other children recurse first and may hand the path
	/// to WalkNode afterwards. The header slots path[0] to path[3] are set before each append and
	/// restored after, because the one shared array serves the whole walk.
	/// </summary>
	private void WalkTree(CellBinding node, CacheItemStore fields, int[] path, int level, bool hasGroups, EvalContext context)
	{
		// Cancellation is checked once per node visited, so a large tree can be stopped partway
		// through the walk.
		this.bqui.CancellationChecker.zne();
		ColumnInfo5 field = fields[level];
		int fieldCount = fields.cbmm();
		int startLevel = level;
		bool isDataField = field.brxf();
		int childCount = node.alnu.Count;
		for (int i = 0; i < childCount; i++)
		{
			CellBinding child = (CellBinding)node.alnu[i];
			path[4 + level] = child.alns;
			if (isDataField)
			{
				// A data field's item index is shifted left by one into path[3]. Indices above 255
				// also set the quotient by 256 shifted to bit 16, unless amoc() holds. The mask
				// 65025 applied after the child clears these bits again.
				path[3] = path[3] | child.alnr.GetItemIndex() << 1;
				if (child.alnr.GetItemIndex() > 255 && !this.bque.amoc())
				{
					path[3] = path[3] | (child.alnr.GetItemIndex() / 256 << 16);
				}
			}
			// At the last field there is nothing deeper, so one entry is added with path[2] set to
			// the depth.
			if (level + 1 == fields.cbmm())
			{
				path[2] = level + 1;
				this.AddPathEntry(path, child.alnt);
				path[0] = level;
			}
			else if (child.alnr.IsSelected())
			{
				path[2] = level + 1;
				// A selected child is not descended into, so every deeper slot is reset to 32767
				// before its entries are added.
				for (int j = level + 1; j < fieldCount; j++)
				{
					path[4 + j] = 32767;
				}
				if (this.Mode == fields.cbml() && level < this.bqup)
				{
					// When brxd() holds, the entry with the slot as the loop above left it comes
					// first, then one entry for each k from 0. This gives BranchCount + 1 entries.
					// The other branch fixes the slot at 0 first and loops from 1, which gives
					// BranchCount entries.
					if (field.brxd())
					{
						this.AddPathEntry(path, child.alnt);
						path[2] = this.bqup + 1;
						path[0] = this.bqup;
						for (int k = 0; k < this.BranchCount; k++)
						{
							path[3] = path[3] | k << 1;
							if (k > 255 && !this.bque.amoc())
							{
								path[3] = path[3] | (k / 256 << 16);
							}
							path[4 + this.bqup] = k;
							this.AddPathEntry(path, child.alnt);
							path[3] = path[3] & 65025;
						}
					}
					else
					{
						path[4 + this.bqup] = 0;
						this.AddPathEntry(path, child.alnt);
						path[2] = this.bqup + 1;
						path[0] = this.bqup;
						for (int k = 1; k < this.BranchCount; k++)
						{
							path[3] = path[3] | k << 1;
							if (k > 255 && !this.bque.amoc())
							{
								path[3] = path[3] | (k / 256 << 16);
							}
							path[4 + this.bqup] = k;
							this.AddPathEntry(path, child.alnt);
							path[3] = path[3] & 65025;
						}
					}
					path[0] = level;
				}
				else
				{
					if (level < path[0])
					{
						path[0] = level;
					}
					this.AddPathEntry(path, child.alnt);
					path[0] = level;
				}
			}
			else if (isDataField)
			{
				// In Row mode, a data field that is not last gets a header entry with no
				// candidates before its children. path[0] is raised so the children's entries
				// report the next level.
				if (level != fieldCount - 1 && this.Mode == LayoutMode.Row)
				{
					path[0] = level;
					path[2] = level + 1;
					this.AddPathEntry(path, (List<Candidate>)null);
					path[0]++;
				}
				this.WalkTree(child, fields, path, level + 1, hasGroups, context);
				if (this.Mode == LayoutMode.Column)
				{
					path[0] = level;
				}
			}
			else
			{
				bool added = false;
				if (fields.cbml() == LayoutMode.Row)
				{
					// In row layouts, an item field directly under a field where brxd() is false
					// gets an entry before its subtree. A field where brxd() is true clears deeper
					// slots, adds one entry and sets added so that path[0] is not raised twice.
					if (level > 0 && !fields[level - 1].brxd() && fields[level].brxd())
					{
						if (i != 0)
						{
							path[0] = level;
						}
						path[2] = level + 1;
						this.AddPathEntry(path, child.alnt);
						path[0] = level + 1;
					}
					else if (field.brxd())
					{
						path[0] = level;
						path[2] = level + 1;
						for (int j = level + 1; j < fieldCount; j++)
						{
							path[4 + j] = 32767;
						}
						if (!field.brxc())
						{
							this.AddPathEntry(path, (List<Candidate>)null);
						}
						else
						{
							this.AddPathEntry(path, child.alnt);
						}
						path[0]++;
						added = true;
					}
					else if (child.alnu.Count > 0 && i > 0)
					{
						path[0] = level;
					}
				}
				this.WalkTree(child, fields, path, level + 1, hasGroups, context);
				if (i == 0 && !added && field.brxd())
				{
					path[0]++;
				}
				if (child.alnu.Count > 0)
				{
					// Each of the three flags below allows a WalkNode pass for a child that has
					// children of its own. In column layouts, a following field where brxf() is
					// false also allows it.
					bool beforeActive = (!hasGroups || hasGroups && fieldCount > 2 && !field.brvu()) && this.bque.ActiveFieldItem() != null && fields.cbml() == this.bque.ActiveFieldItem().bruc && field.brxg() < this.bque.ActiveFieldItem().brxg() && (this.bque.ActiveFieldItem().brxg() != fieldCount - 1 || field.brxg() < fieldCount - 2);
					bool plainBeforeGroup = !field.brxd() && !field.brvu() && field.brxg() + 1 < fields.cbmm() && !fields[field.brxg() + 1].brxf();
					bool groupBeforeGroup = field.brxd() && !field.brxc() && field.brxg() + 1 < fields.cbmm() && !fields[field.brxg() + 1].brxf();
					if (fields.cbml() == LayoutMode.Column)
					{
						if ((!hasGroups || hasGroups && fieldCount > 2 && !field.brvu()) && field.brxg() + 1 < fieldCount && !fields[field.brxg() + 1].brxf() || beforeActive || plainBeforeGroup || groupBeforeGroup)
						{
							path[0] = level;
							path[1] = 1;
							path[2] = 1;
							this.WalkNode(path, level, fields, field, child.alnt);
						}
						if (hasGroups)
						{
							path[0] = startLevel;
						}
					}
					else if (beforeActive || plainBeforeGroup || groupBeforeGroup)
					{
						path[0] = level;
						this.WalkNode(path, level, fields, field, child.alnt);
					}
				}
			}
			// Clears the data-field item bits set at the top of this iteration so they do not
			// carry over to the next child.
			if (isDataField)
			{
				path[3] = path[3] & 65025;
			}
			// After a row child's subtree, an extra entry with path[1] = 14 is added when the
			// field's brxb() holds. This happens only if the last pending entry's avfh() is not
			// ActionKind.Blank, and path[1] is restored afterwards.
			if (!field.brxf() && field.brxb() && fields.cbml() == LayoutMode.Row && level != fields.cbmm() - 1 && this.PendingFields != null && this.PendingFields.Count > 0 && this.PendingFields[this.PendingFields.Count - 1].avfh() != ActionKind.Blank)
			{
				int savedKind = path[1];
				path[1] = 14;
				this.AddPathEntry(path, child.alnt);
				path[1] = savedKind;
			}
			if (i != childCount - 1)
			{
				continue;
			}
			int limit = (fields.cbml() == LayoutMode.Column ? this.ColumnCount : this.RowCount);
			// After the last child, slots from this level down are reset to 32767. This keeps the
			// parent's next siblings from inheriting stale deeper indices.
			for (int j = level; j < limit; j++)
			{
				path[4 + j] = 32767;
			}
		}
		path[0] = startLevel;
		// Only the root call adds the whole-axis entries, after all subtrees have been walked.
		if (level == 0)
		{
			if (this.IsPrunable(fields))
			{
				this.WalkRoot(path, fields, node);
			}
			// An axis whose single field has bruj of -2 or 65534 gets no closing entries.
			if (this.ColumnCount == 1 && (this.bque.ColumnFields()[0].bruj == -2 || this.bque.ColumnFields()[0].bruj == 65534) && fields.cbml() == LayoutMode.Column || this.RowCount == 1 && (this.bque.RowFields()[0].bruj == -2 || this.bque.RowFields()[0].bruj == 65534) && fields.cbml() == LayoutMode.Row)
			{
				return;
			}
			if (this.bque.ampg() && fields.cbml() == LayoutMode.Column || this.bque.ampe() && fields.cbml() == LayoutMode.Row)
			{
				if (fields.cbmo() && fields.cbml() == LayoutMode.Row && this.PendingFields != null && this.PendingFields.Count > 0 && this.PendingFields[this.PendingFields.Count - 1].avfh() != ActionKind.Blank)
				{
					int savedKind = path[1];
					path[1] = 14;
					this.AddPathEntry(path, this.bqul);
					path[1] = savedKind;
				}
				if (this.bque.ActiveFieldItem() != null && this.bque.ActiveFieldItem().bruc == LayoutMode.Row && fields.cbmj == LayoutMode.Row || this.bque.ActiveFieldItem() != null && this.bque.ActiveFieldItem().bruc == LayoutMode.Column && fields.cbmj == LayoutMode.Column)
				{
					path[3] = path[3] | 1;
				}
				// The closing entry uses path[1] = 13 at level 0 with bit values 2560 set in
				// path[3]. It covers the full candidate list bqul, or one entry per branch when
				// this axis matches Mode.
				path[0] = 0;
				path[1] = 13;
				path[2] = 1;
				path[3] = path[3] | 2560;
				path[4] = 0;
				for (int j = 1; j < fieldCount; j++)
				{
					path[4 + j] = 32767;
				}
				if (this.Mode == fields.cbml())
				{
					this.EnumerateCaseValues(path, level);
					return;
				}
				this.AddPathEntry(path, this.bqul);
			}
		}
	}

	/// <summary>
	/// Walks only the last field's items: every slot before it is set to 32767. For each item that
	/// is not open, the matching rows are taken from a copy of bqul through TakeRowsByValue and
	/// passed to WalkNode. The used array is shared across all items, and ColumnOffset is reset
	/// first.
	/// </summary>
	private void WalkRoot(int[] path, CacheItemStore fields, CellBinding node)
	{
		List<Candidate> candidates = new List<Candidate>();
		int candidateCount = this.bqul.Count;
		bool[] used = new bool[candidateCount];
		this.ColumnOffset = 0;
		for (int i = 0; i < candidateCount; i++)
		{
			candidates.Add(this.bqul[i]);
		}
		int lastLevel = fields.cbmm() - 1;
		ColumnInfo5 field = fields[lastLevel];
		path[0] = lastLevel;
		int fieldCount = fields.cbmm();
		for (int j = 0; j < fieldCount - 1; j++)
		{
			path[4 + j] = 32767;
		}
		int itemCount = field.brux().GetCount();
		for (int k = 0; k < itemCount; k++)
		{
			NavigationItem item = field.brux()[k];
			if (!item.IsOpen())
			{
				path[4 + fieldCount - 1] = item.GetItemIndex();
				List<Candidate> rows = this.TakeRowsByValue(candidates, field.bruj, k, used);
				this.WalkNode(path, lastLevel, fields, field, rows);
			}
		}
	}

	/// <summary>
	/// Adds one entry per branch i, with i encoded into path[3] in the same way as a data field's
	/// item index. The entry carries the full candidate list when the data field's brvm() holds,
	/// and no candidates otherwise.
	/// </summary>
	private void EnumerateCaseValues(int[] path, int level)
	{
		for (int i = 0; i < this.BranchCount; i++)
		{
			ColumnInfo5 field = this.bque.DataFields()[i];
			path[3] = path[3] | i << 1;
			if (i > 255 && !this.bque.amoc())
			{
				path[3] = path[3] | (i / 256 << 16);
			}
			if (field.brvm())
			{
				this.AddPathEntry(path, this.bqul);
			}
			else
			{
				this.AddPathEntry(path, (List<Candidate>)null);
			}
			path[3] = path[3] & 65025;
		}
	}

	/// <summary>
	/// Sets path[1] to a per-aggregate code and enumerates the branches once for each flag present:
	/// 1 when HasSeriesNames or brvv() holds, otherwise 2 to 12 in order from Sum to VarP. For
	/// example, with Sum and Max set this runs twice, with codes 2 and 5, giving 2 × BranchCount
	/// entries. path[1] is reset to 0 afterwards.
	/// </summary>
	private void EnumerateFlags(int[] path, int level, CacheItemStore fields, ColumnInfo5 field)
	{
		if (field.brva(BranchFlag.None))
		{
			return;
		}
		if (this.HasSeriesNames || field.brvv())
		{
			path[1] = 1;
			this.EnumerateCaseValues(path, level);
		}
		else
		{
			if (field.brva(BranchFlag.Sum))
			{
				path[1] = 2;
				this.EnumerateCaseValues(path, level);
			}
			if (field.brva(BranchFlag.Count))
			{
				path[1] = 3;
				this.EnumerateCaseValues(path, level);
			}
			if (field.brva(BranchFlag.Average))
			{
				path[1] = 4;
				this.EnumerateCaseValues(path, level);
			}
			if (field.brva(BranchFlag.Max))
			{
				path[1] = 5;
				this.EnumerateCaseValues(path, level);
			}
			if (field.brva(BranchFlag.Min))
			{
				path[1] = 6;
				this.EnumerateCaseValues(path, level);
			}
			if (field.brva(BranchFlag.Product))
			{
				path[1] = 7;
				this.EnumerateCaseValues(path, level);
			}
			if (field.brva(BranchFlag.CountNums))
			{
				path[1] = 8;
				this.EnumerateCaseValues(path, level);
			}
			if (field.brva(BranchFlag.StdDev))
			{
				path[1] = 9;
				this.EnumerateCaseValues(path, level);
			}
			if (field.brva(BranchFlag.StdDevP))
			{
				path[1] = 10;
				this.EnumerateCaseValues(path, level);
			}
			if (field.brva(BranchFlag.Var))
			{
				path[1] = 11;
				this.EnumerateCaseValues(path, level);
			}
			if (field.brva(BranchFlag.VarP))
			{
				path[1] = 12;
				this.EnumerateCaseValues(path, level);
			}
		}
		path[1] = 0;
	}
}
