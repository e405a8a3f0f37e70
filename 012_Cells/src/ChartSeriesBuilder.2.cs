/*
 * Groups the chart's source rows into per-level tables of values and row indexes, adds grand
 * totals or subtotals, and then writes header, label and style cells onto the sheet grid.
 * BuildDataTable walks Fields and files each Values row through AddEntry or its own key logic.
 * AddTotals and PropagateSums then derive totals and fill empty levels, and the result is packaged
 * as a ChartCache. Recalculate rebuilds the data and clears cells that fall outside a shrunken
 * range. Publish refreshes styles, builds lookup structures and reorders before a BorderPainter3
 * runs its steps in a fixed order. WriteCells writes header texts and restyles changed cells.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Resources;


internal sealed partial class ChartSeriesBuilder
{
    #region Data

    /// <summary>
    /// Returns null when Fields is null. Otherwise it copies each row's slice of Values into two
    /// hashtables chosen by level: the outer one holds the values and the inner one holds the row
    /// index i, both under the same string key. Rows flagged by avfn() do not go into a level
    /// table; they fill totalValues slots in order through the counter k.
    /// </summary>
    private ChartCache BuildDataTable()
	{
		if (Fields == null)
		{
			return null;
		}
		DataRow2 epVar;
		int i, j;
		Hashtable outerTable, innerTable;
		int tuplesCount = Fields.Count;
		// Width of every values array: one double per column source, or 1 when there are none. For
		// example, 3 column sources give 3 doubles per record.
		int rows = (ColumnSources == null || ColumnSources.Count == 0) ? 1 : ColumnSources.Count;
		Hashtable outerTables = new Hashtable();
		Hashtable innerTables = new Hashtable();
		int outterTableCount = 1;
		// Keeps one totals array per branch only when there are several branches and the active
		// field item lays out by row; otherwise there is a single totals array.
		if (BranchCount > 1 && bque.ActiveFieldItem().bruc == LayoutMode.BCIAV_Row)
		{
			outterTableCount = BranchCount;
		}
		int k = 0;
		double[][] totalValues = new double[outterTableCount][];
		for(int n = 0; n < outterTableCount; n++)
		{
			totalValues[n] = new double[rows];
		}
		// Creates one outer and one inner table per row field, keyed by the integer level
		// 0..cbmm()-1, which is the level that avfg() later selects.
		for (int a = 0; a < bque.RowFields().cbmm(); a++)
		{
			outerTables.Add(a, new Hashtable());
			innerTables.Add(a, new Hashtable());
		}

		bool containsGrandTotals = false;

		ColumnInfo5 ieiVar;
		
		for (i = 0; i < tuplesCount; i++)
		{
			epVar = Fields[i];
			// Rows of kind BCPY_TotalOrSubTotal are skipped, so they add to neither a level table
			// nor totalValues.
			if (epVar.avfh() == ActionKind.BCPY_TotalOrSubTotal)
				continue;

			outerTable = (Hashtable)outerTables[epVar.avfg()];
			innerTable = (Hashtable)innerTables[epVar.avfg()];

			ieiVar = bque.RowFields()[epVar.avfg()];
			if (epVar.avfn())
			{
				containsGrandTotals = true;
				for (int a = 0; a < rows; a++)
				{
					totalValues[k][a] = Values[i, a];
				}
				k++;
			}
			else if (epVar.avfg() + 1 < epVar.avfk() && epVar[epVar.avfg() + 1] == 32767)
			{
				// Reached when the entry just after the row's level equals 32767. The row is filed
				// at its own level only if avfm() holds, or if its field has brxd() and brxc()
				// true and brxf() false; otherwise it is dropped.
				if (epVar.avfm() || (ieiVar.brxd() && ieiVar.brxc() && !ieiVar.brxf()))
				{
					AddEntry(rows, i, epVar, outerTable, innerTable);
				}
			}
			else
			{
				int levelForLookUp = 0;
		
				int uniqueIndex = epVar.avfg();

				// Finds how far the row's entries run past its level before a 32767 entry, capped
				// at RowCount - 1. At level 0, a last entry (index avfk()-1) other than 32767
				// jumps straight to RowCount - 1. Example: avfg()=1, RowCount=4, entries
				// [5,2,7,32767]: s=2 gives uniqueIndex 2, s=3 hits 32767 and stops.
				if(uniqueIndex == 0 && epVar[epVar.avfk()-1] != 32767)
				{
					uniqueIndex = RowCount - 1;
				}
				else
				{
					for(int s = uniqueIndex+1; s < RowCount; s++)
					{
						if(epVar[s] == 32767)
						{
							break;
						}
						uniqueIndex ++;
					}
				}

				// Counts the fields from the row's level up to uniqueIndex (exclusive) whose
				// brxd() is false. In the example above, with field 1 not brxd(), levelForLookUp
				// is 1.
				for (int s = epVar.avfg(); s < uniqueIndex; s++)
				{
					if (!bque.RowFields()[s].brxd())
						levelForLookUp++;
				}

				// When the row's field has brxd() false, avfm() is false and a deeper table
				// exists, the row is filed at level avfg()+levelForLookUp. Its key joins entries
				// 0..that level with a pooled separator. Otherwise AddEntry files it at its own
				// level.
				if (!ieiVar.brxd() && !epVar.avfm() && outerTables.Count > epVar.avfg() + levelForLookUp)
				{
					outerTable = (Hashtable)outerTables[epVar.avfg() + levelForLookUp];
					innerTable = (Hashtable)innerTables[epVar.avfg() + levelForLookUp];
					int val = epVar[epVar.avfg() + levelForLookUp];
					string tupleVal = string.Empty;
					for (j = 0; j < epVar.avfg() + levelForLookUp; j++)
					{
						tupleVal += epVar[j].ToString() + StringPool.Lookup(-187750772);
					}
					tupleVal += val.ToString();

					double[] dd = new double[rows];
					for (int kk = 0; kk < rows; kk++)
						dd[kk] = Values[i, kk];

					// Hashtable.Add throws ArgumentException if another row already produced the
					// same key, so keys must be unique within a level.
					outerTable.Add(tupleVal, dd);
					innerTable.Add(tupleVal, i);
				}
				else
				{
					AddEntry(rows, i, epVar, outerTable, innerTable);
				}
			}		
		}

		// Runs after every row is filed, because when no grand-total rows were seen AddTotals sums
		// the deepest level table.
		totalValues = AddTotals(totalValues, containsGrandTotals, outerTables);

		// PropagateSums runs only if at least one level ended with no entries.
		if (HasEmptyGroup(outerTables))
		{
			PropagateSums(outerTables, innerTables, bque.RowFields());
		}

		return new ChartCache(outerTables, innerTables, totalValues);
    }
	
	

 
    /// <summary>
    /// For each totals array there are two cases. If grand-total rows were seen, the array is only
    /// extended with summary slots. Otherwise it is rebuilt by summing every record in the deepest
    /// level table. Either way, when ampg() is false and there is more than one column, extra slots
    /// at the end sum the columns whose ColumnSources row has avfm() false. Example: totals [2,3,4]
    /// with one extra slot become [2,3,4,9].
    /// </summary>
    private double[][] AddTotals(double[][] grandTotals, bool containsGrandTotals, System.Collections.Hashtable outerTables)
	{
		int j;
		int subLevels;
		double[] subtotals;
		int k;
		double[] recordsTotal;
		int m;
		int n;
		double element;
		
		int numGrandTotals = grandTotals.Length;

		for (int i = 0; i < numGrandTotals; i++ )
		{
			double[] totals = grandTotals[i];
			int length = totals.Length;

			if (containsGrandTotals)
			{
				if (!bque.ampg() && length > 1)
				{
					// Uses one summary slot per branch only when there are several branches laid
					// out as series; otherwise one slot.
					n = BranchCount <= 1 ? 1 : (bque.ActiveFieldItem().bruc == LayoutMode.BCIAV_Series ? BranchCount : 1);

					// compute total of multiple data fields
					double[] tt1 = new double[length + n];
					double[] st1 = new double[n];
		
					for (j = 0; j < length; j++)
					{
						element = totals[j];
						tt1[j] = element;		
						DataRow2 epVar = ColumnSources[j];
						if (!epVar.avfm())
						{
							if (n > 1)
							{
								// Sends the column's sum to the slot named by its entry at the
								// active field's brxg() position; entries at or above BranchCount
								// are ignored.
								int tuplevalue = epVar[bque.ActiveFieldItem().brxg ()];
								if (tuplevalue < BranchCount)
									st1[tuplevalue] += element;
							}
							else
							{
								st1[0] += element;
							}
						}						
					}

					for (int q = 0; q < st1.Length; q++)
						tt1[length + q] = st1[q];
						
					// Replaces the array rather than editing it, because the length grew by n.
					grandTotals[i] = tt1;
				}
			}
			else
			{
				// get subtotals for this column/row
				subtotals = null;

				subLevels = 0;
				// get the additional blank row/col lines for multiple data fields
				if (!bque.ampg() && length > 1)

				{
					if (BranchCount > 1 && bque.ActiveFieldItem().bruc == LayoutMode.BCIAV_Series)
						subLevels = BranchCount;
					else
						subLevels = 1;
				}

				// Records in the level tables have `rows` entries, so the summing loop fills only
				// the leading part and leaves the subLevels trailing slots for the summary below.
				subtotals = new double[length + subLevels];

				// outerTables is keyed by level 0..Count-1, so Count-1 selects the deepest row
				// field.
				Hashtable levelHashTable =(Hashtable) outerTables[outerTables.Count - 1];

				IEnumerator ie = levelHashTable.Keys.GetEnumerator();

				while (ie.MoveNext())
				{
					string key = (string)ie.Current;
					// With several totals arrays, array i only sums keys whose '#'-split segment
					// at the active field's brxg() position, converted by ColorCodec.agrv, equals
					// i.
					if (numGrandTotals > 1)
					{
						int index = bque.ActiveFieldItem().brxg();
						if (ColorCodec.agrv(key.Split('#')[index]) != i)
							continue;
					}
					
					recordsTotal = (double[]) levelHashTable[key];
				
					for (k = 0; k < recordsTotal.Length; k++)
					{
						subtotals[k] += recordsTotal[k];
					}
				}

				// compute subtotal of multiple data fields
				if (!bque.ampg() && length > 1)
				{
					// Groups columns into summary slots the same way as the grand-total case, but
					// using the computed subtotals.
					double[] st2 = new double[subLevels];
					
					for (m = 0; m < length; m++)
					{
						DataRow2 epVar = ColumnSources[m];
						if (!epVar.avfm())
						{
							double st = subtotals[m];
							if (subLevels > 1)
							{
								int theindex = epVar[bque.ActiveFieldItem().brxg()];
								if (theindex < BranchCount)
									st2[theindex] += st;
							}
							else
							{
								st2[0] = st2[0] + st;
							}
						}
					}

					for (int q = 0; q < st2.Length; q++)
						subtotals[length + q] = st2[q];
				}

				grandTotals[i] = subtotals;
			}
		}
		return grandTotals;
	}


	/// <summary>
	/// Finds the deepest empty level and walks up from there to level 0. Each empty level is filled
	/// by summing the arrays of the level just below, grouped by their key with the last '#'
	/// segment removed. Non-empty levels are left as they are. Because the walk goes upward, a
	/// level filled at step i becomes the source for level i-1 if that level is empty too. Example:
	/// level 1 keys "3#1"→[2,4] and "3#2"→[1,1] give level 0 key "3"→[3,5].
	/// </summary>
	private void PropagateSums(System.Collections.Hashtable outerTables,
		System.Collections.Hashtable innerTables, 
		CacheItemStore fields)
	{
		int i;
		string sKey;
		int j;
		System.Collections.Hashtable currTable;
		System.Collections.Hashtable currInner;
		string newKey;
		int lowestEmptyLevel;
		int numLevels = outerTables.Count;
		lowestEmptyLevel = -1;
		for (j = numLevels - 1; j >= 0; j--)
		{
			if (((System.Collections.Hashtable)outerTables[j]).Count == 0 )
			{
				lowestEmptyLevel = j;
				break;
			}
		}

		if (lowestEmptyLevel < 0)
			return;

		for (i = lowestEmptyLevel; i >= 0; i--)
		{			
			currTable = (System.Collections.Hashtable)outerTables[i];
			if (currTable.Count <= 0 )
			{
				currInner = (System.Collections.Hashtable)innerTables[i];
                bool multipleSeries = false;
                ColumnInfo5 ieiVar = fields[i];
                // Detects the case where children must stay separate: several branches, the
                // store's cbmj matches the active layout, the field after ieiVar.brxg() has
                // brxf(), and the active field is the last field.
                if (BranchCount > 1 && fields.cbmj == bque.ActiveFieldItem().bruc && ieiVar.brxg() + 1 < fields.cbmm() && fields[ieiVar.brxg() + 1].brxf() && bque.ActiveFieldItem().brxg() == fields.cbmm() - 1)
                {
                    multipleSeries = true;
                }

				if (i + 1 < numLevels)
				{

					System.Collections.Hashtable lowerTable =
						(System.Collections.Hashtable)outerTables[i + 1];

					System.Collections.Hashtable lowerInner =
						(System.Collections.Hashtable)innerTables[i + 1];

					System.Collections.IEnumerator lowKeys = lowerTable.Keys.GetEnumerator();
					while (lowKeys.MoveNext())
					{
						sKey = (string)lowKeys.Current;

						int index = sKey.LastIndexOf('#');
						newKey = sKey.Substring(0, index);
				
						if(multipleSeries)
						{
							// In that case the removed segment is re-appended after a pooled
							// separator, so each child keeps its own key, and the child's row
							// index is copied into the inner table.
							newKey += StringPool.Lookup(-188082798);
							newKey += sKey.Substring(index + 1);
							currInner[newKey] = lowerInner[sKey];
						}
						

						double[] lowerSums = (double[])lowerTable[sKey];

						if (currTable[newKey] == null)
						{
							// Sums into a fresh zero array so that a level never shares an array
							// instance with the level below it.
							currTable[newKey] = AddArrays(new double[lowerSums.Length], lowerSums);
						}
						else
						{
							currTable[newKey] = AddArrays((double[])currTable[newKey], lowerSums);
						}
					} //while keys has next
				} //if there is data below
			} //if current table is empty
		}
	}

	
	/// <summary>
	/// Adds source into target element by element, in place, and returns target. It iterates over
	/// target's length, so source must be at least that long.
	/// </summary>
	private double[] AddArrays(double[] target, double[] source)
	{
		int targetLength = target.Length;

		for (int i = 0; i < targetLength; i++)
		{
			target[i] += source[i];
		}

		return target;
	}

	// creates the lookup keys for the outer and inner hash tables
	private void AddEntry
		(
		int rows, int recordNum, 
		DataRow2 epVar, 
        System.Collections.Hashtable outerTable, System.Collections.Hashtable innerTable)
	{
		string recordName;
		// Builds the key from entries 0..avfg()-1, each followed by a pooled separator, and then
		// the entry at avfg(); at level 0 or below it is just that entry. Example: avfg()=2 with
		// entries [4,1,6] gives "4", separator, "1", separator, "6".
		int val =  epVar[epVar.avfg()];
		double[] newRecord = new double[rows];
		
		for (int j = 0; j < rows; j++)
		{
			newRecord[j] = Values[recordNum, j];
		}
		recordName = string.Empty;
		if (epVar.avfg() <= 0) 
			recordName += val.ToString();
		else
		{
			for (int q = 0; q < epVar.avfg(); q++)
			{
				recordName += epVar[q].ToString() + StringPool.Lookup(-187750772);
			}
			recordName += val.ToString();
		}

		// When both avfm() and avfo() hold, a second pooled separator and avfp() are appended, so
		// these rows get keys distinct from plain ones.
		if (epVar.avfm() && epVar.avfo())
		{
			recordName += StringPool.Lookup(-188082798) + epVar.avfp().ToString();
		}
		// Both tables use the same key: outer gets a copy of the Values row and inner gets the
		// row's index into Fields and Values.
		outerTable.Add(recordName, newRecord);
		innerTable.Add(recordName, recordNum);
	}

	// Checks whether any level table is empty.
	private bool HasEmptyGroup(System.Collections.Hashtable outerTables)
	{
		// Returns true as soon as any level table has no entries; returns false when there are no
		// levels at all.
		int outerTablesLen = outerTables.Count;

		for (int i = 0; i < outerTablesLen; i++)
		{
			System.Collections.Hashtable levelHashTable =(System.Collections.Hashtable) outerTables[i];	
			if (levelHashTable.Count == 0)		
			{
				return true;
			}
		}
		
		return false;
	}	
	
	#endregion
	#region Pivot Misc
	/// <summary>
	/// Returns true when any data field's brty.bgxm differs from km.BCGCM_None.
	/// </summary>
	private bool HasCustomFormat()
	{
		CacheItemStore iei = bque.DataFields();
		int level = iei.cbmm();
		for (int i = 0; i < level; i++)
		{
			if (iei[i].brty.bgxm != km.BCGCM_None)
				return true;
		}
		return false;
	}
	/// <summary>
	/// Returns true when any column field's brwo() is not -1.
	/// </summary>
	private bool HasAnyIndex()
	{
		
		CacheItemStore iei = bque.ColumnFields();
		
		int i, lev = iei.cbmm();
		for (i = 0; i < lev; i++)
		{
			if (iei[i].brwo() != - 1)
			{
				return true;
			}
		}
		return false;
	}
	internal void Recalculate(EvalContext dg)
	{
		// Does nothing while afef() is null.
		if(bque.Source.afef() == null)
			return;
		
		BuildAll(dg);
		// Right and Bottom are saved before UpdateBounds so that ExtendRange can compare the old
		// extent with the new one.
		int saveMaxCol = bque.Right;
		int saveMaxRow = bque.Bottom;
		UpdateBounds();
		ExtendRange(saveMaxCol, saveMaxRow);
		ReleaseSeries();
	}
	/// <summary>
	/// The parameters receive the old Right and Bottom. Nothing happens if the old extent fits
	/// inside the new one. Otherwise every cell from amle/Top to the old extent that lies outside
	/// the new Right or Bottom gets the style returned by afmd for a new CellFormat7 and is
	/// emptied.
	/// </summary>
	private void ExtendRange(int length, int width)
	{
		if(length <= bque.Right && width <= bque.Bottom)
			return;
		int iHandle = Environment.bcxe().afmd(new CellFormat7(Environment)); 
		
		for(int i = bque.amle; i <= length; i++)
		{
			for(int j = bque.Top; j <= width; j++)
			{
				if(i > bque.Right || j > bque.Bottom)
				{
					CellEditor lkcVar = bquf.aifr(i, j, false);
					lkcVar.SetStyleIndex(iHandle);
					lkcVar.SetEmpty();
				}
			}
		}
	}
	private bool HasContent(int row, int col)
	{
		int cc = bquf.aihb(row, col);
		// An aihb result of -1 or 15 counts as no content.
		if (cc == -1 || cc == 15)
			return false;
		return true;
	}
	private void RefreshCells(bool background)
	{
		// Clears amnk, RowOffsets and Outline first, then applies the general style to every cell
		// with content inside amle..Right by Top..Bottom.
		bque.amnk = null;
		bque.RowOffsets = null;
		bque.Outline = null;
		int i, j;
		CellEditor ce;
		int gencellID = Environment.bcxe().afmd(new CellFormat7(Environment));
		
		// Headings.
		for (i = bque.amle; i <= bque.Right; i++)
		{
			for (j = bque.Top; j <= bque.Bottom; j++)
			{
				if (HasContent(i, j))
				{
					CellEditor cell = bquf.aifr(i, j, false);
					SetGeneralCell(gencellID, cell, background);
				}
			}
		}

		// Sub/total cells
		if (RowCount2 > 0)
		{
			i = 0;
			ce = null;
			// Styles RowCount2 pairs of cells at (x, col) and (x, col+1), with col stepping by 3
			// inside the Anchor bounds. Fill mode 0 goes column by column and otherwise row by
			// row. The counter i carries across the outer loop, so the total never exceeds
			// RowCount2.
			if (bque.GetFillMode() == 0)
			{
				for (int col = Anchor.bhly; col <= Anchor.bhlz; col += 3)
				{
					for (int row = Anchor.bhlw; row <= Anchor.bhlx && i < RowCount2; i++, row++)
					{
						ce = bquf.aifr(row, col, false);
						SetGeneralCell(gencellID, ce, background);
						ce = bquf.aifr(row, col + 1, false);
						SetGeneralCell(gencellID, ce, background);
					}
				}
			}
			else
			{
				for (int row = Anchor.bhlw; row <= Anchor.bhlx && i < RowCount2; row++)
				{
					for (int col = Anchor.bhly; col <= Anchor.bhlz && i < RowCount2; i++, col += 3)
					{
						ce = bquf.aifr(row, col, false);
						SetGeneralCell(gencellID, ce, background);
						ce = bquf.aifr(row, col + 1, false);
						SetGeneralCell(gencellID, ce, background);
					}
				}
			}
		}
	}

	private static void SetGeneralCell(int gencellID, CellEditor cell, bool background)
	{
		// In background mode the general style only replaces a cell's style when its number format
		// is 0 and bmky() is empty, so cells that already have a format keep it.
		if (background)
		{
			CellFormat7 cellFormat = cell.GetStyleCopy();
			int numberFormat = cellFormat.bmkv();
			if (numberFormat == 0 && string.IsNullOrEmpty(cellFormat.bmky()))
				cell.SetStyleIndex(gencellID);
		}
		else
			cell.SetStyleIndex(gencellID);
	}
	

	#endregion Pivot Misc
	#region Drawing
	internal void Publish(EvalContext dg)
	{
		// Returns early when there is no Source, or when a non-External source has afef() null; &&
		// binds tighter than || here.
		if (bque.Source == null || bque.Source.afdx() != BuiltinKind.External && bque.Source.afef() == null)
			return;

		try
		{
			if (bque.Source.afdx() != BuiltinKind.External)
			{
				// Cell styles are refreshed only for non-External sources, in background mode when
				// any field has labels.
				bool backgroundRendering = HasLabels();
				RefreshCells(backgroundRendering);
			}
			// The lookup table, matches, slot maps and reordering are built before painting,
			// because the painter steps rely on them.
			bqum = CreateLookupTable();
			BuildMatches();
			BuildSlotMaps();
			Reorder(dg);
			if (IsEmpty)
			{
				// For an empty result every cell gets the general style unconditionally and only
				// borders are drawn.
				RefreshCells(false);
				DrawBorders();
				return;
			}

			BorderPainter3 painter = new BorderPainter3(this);
			painter.bfcy();
			painter.ApplyRules();
			painter.bfda();
			// InitializePaths runs between the painter's bfda and bfcx steps, and amno is set only
			// after all painter steps finish.
			InitializePaths(dg);
			painter.bfcx();
			painter.CommitAll();
			painter.BindSelections();
			bque.amno = true;
		}

		catch (Exception)
		{
			// Any exception is swallowed and the cached layout fields are cleared.
			bque.RowOffsets = null;
			bque.amnk = null;
			bque.Outline = null;
		}
	}
	
	/// <summary>
	/// Returns true when any row or column field has a non-null brts with a non-zero bshl or a
	/// non-empty bshm.
	/// </summary>
	private bool HasLabels()
	{
		for (int i = 0; i < RowCount; i++)
		{
			ColumnInfo5 variableInfo = bque.RowFields()[i];
			if (variableInfo.brts != null)
			{
				if (variableInfo.brts.bshl != 0 || !string.IsNullOrEmpty(variableInfo.brts.bshm))
				{
					return true;
				}
			}
		}

		for (int i = 0; i < ColumnCount; i++)
		{
			ColumnInfo5 variableInfo = bque.ColumnFields()[i];
			if (variableInfo.brts != null)
			{
				if (variableInfo.brts.bshl != 0 || !string.IsNullOrEmpty(variableInfo.brts.bshm))
				{
					return true;				
				}
			}
		}
		return false;
	}
	
	private void WriteHeader(ColumnInfo5 variableInfo, int fieldZone, CellEditor cell,
		bool haveLeft, bool haveUpper)
	{
		// When the layout is not printable, only the default style is applied and no text is
		// written.
		if (!bque.IsPrintable)
		{
			ApplyDefaultStyle(cell);
			return;
		}

		// For the first row field, its own name is written only when brxn() is false and
		// ColumnsVisible is off; otherwise the description or DefaultLabel is written. Later
		// fields use brvt() when it is non-empty, else brvr().
		if (fieldZone == 0)
		{
			if (!variableInfo.brxn() && !bque.ColumnsVisible)
			{
				if (variableInfo.brvt() != null && variableInfo.brvt().Length > 0)
				{
					cell.SetText(variableInfo.brvt());
				}
				else
				{
					cell.SetText(variableInfo.brvr());
				}
			}
			else if(bque.GetDescription() != null)
			{
				cell.SetText(bque.GetDescription());
			}
			else
			{
				cell.SetText (DefaultLabel);
			}
		}
		else
		{
			if (variableInfo.brvt() != null && variableInfo.brvt().Length > 0)
			{
				cell.SetText(variableInfo.brvt());
			}
			else
			{
				cell.SetText(variableInfo.brvr());
			}
		}
		
		ApplyDefaultStyle(cell);
	}

	#region Draw
	/// <summary>
	/// Writes nothing when IsEmpty. In aifr calls the first coordinate runs from left (amle) toward
	/// rows (DataLeft), and the second from top toward bottom.
	/// </summary>
	private void WriteCells(EvalContext dg)
	{
		if(IsEmpty)
			return;

		int left = bque.amle;
		int top = bque.Top;
		int bottom = bque.amlk;
		int rows = bque.DataLeft;

		CellEditor cell = null;

		//draw column tuples
		if(HasLeftBranch)
		{
			if(BranchCount==1)
			{
				// With one branch, the first data field's label goes to (left, top) when there are
				// column fields or ampf() holds, else to (left, bottom). The loop skips that cell
				// so its default style is not overwritten.
				int index = ColumnCount != 0 || bque.ampf() ? top : bottom;
				CellEditor c1 = bquf.aifr(left, index, false);
				c1.SetText(bque.DataFields()[0].brvt());
				ApplyDefaultStyle(c1);

				for (int i = left; i < rows; i++)
				{
					for (int j = top; j < bottom; j++)
					{
						if (i == left && j == index) continue;

						CellFormat7 st1 = FindChangedStyle(i, j);
						if (st1 != null)
						{
							cell = bquf.aifr(i, j, false);
							ApplyStyle(cell, st1);
						}
					}
				}
			}
			else
			{
				for (int i= left;i<rows;i++)
				{
					for (int j=top;j<bottom;j++)
					{
						CellFormat7 st1=FindChangedStyle(i,j);
						if (st1!=null)
						{
							cell = bquf.aifr(i,j,false);
							ApplyStyle(cell,st1);
						}
					}
				}
			}

			// Column field headers go to (left, bottom+i) and stop once bottom+i passes Bottom. A
			// field after one with both brxn() and brxd() is only restyled.
			if (ColumnCount != 0)
			{
				if (bque.IsPrintable)
				{
					for (int i = 0; i < ColumnCount; i++)
					{
						if (bottom + i >bque.Bottom)
							break;

						if (i > 0 && bque.ColumnFields()[i -1].brxn() && bque.ColumnFields()[i -1].brxd())
						{
							CellFormat7 emptyRowHead = FindChangedStyle(left, bottom + i);
							if (emptyRowHead != null)
							{
								cell = bquf.aifr(left, bottom + i, false);
								ApplyStyle(cell, emptyRowHead);
							}
						}
						else
						{
							string pqName = bque.ColumnFields()[i].brvt();
							cell = bquf.aifr(left, bottom + i, false);
							
							// For the first column field, ColumnsVisible chooses alt text or
							// FallbackLabel over the field name. Later fields get text only when
							// ColumnsVisible is off, but they always get the default style.
							if (i == 0)
							{
								if (bque.ColumnsVisible)
								{
									if (bque.GetAltText() != null)
									{
										cell.SetText(bque.GetAltText());
									}
									else
									{
										cell.SetText(FallbackLabel);
									}

								}
								else if (pqName != null && pqName.Length > 0)
								{
									cell.SetText(pqName);
								}
								else
								{
									cell.SetText(bque.ColumnFields()[i].brvr());
								}
							}
							else
							{
								if (!bque.ColumnsVisible)
								{
									if (pqName != null && pqName.Length > 0)
									{
										cell.SetText(pqName);
									}
									else
									{
										cell.SetText(bque.ColumnFields()[i].brvr());
									}
								}
							}

							ApplyDefaultStyle(cell);
						}
					}
					
					if (bottom+ColumnCount<=bque.Bottom)
					{
						for (int i = bottom+ColumnCount; i <= bque.Bottom; i++)
						{	
							CellFormat7 st1 = FindChangedStyle(left, i);
							if (st1 != null)
							{
								cell = bquf.aifr(left, i, false);
								ApplyStyle(cell, st1);
							}
						}
					}

					if (bqux)
					{
						// Section spans start at left or left+1 depending on ampf(), ColumnCount,
						// the first column field's bruj and IsDrawn.
						if (!bque.ampf() && ColumnCount == 1
							&& (bque.ColumnFields()[0].bruj < 0 || bque.ColumnFields()[0].bruj == 65534)
							&& bque.IsDrawn)
						{
							
							WriteSectionSpans(left, bottom);
						}
						else
						{
							WriteSectionSpans(left + 1, bottom);
						}
					}
				}
				else
				{
					if (bqux)
					{
						if (bque.ampf() || (BranchCount == 1 && ColumnCount > 0))
						{
							WriteSectionSpans(left + 1, bottom);
						}
						else
						{
							WriteSectionSpans(left, bottom);
	
						}
					}
				}
			}
			else
			{
				// Without column fields, a pooled label is placed at left+1 or at left depending
				// on ActiveFieldItem, Fields and the field counts.
				if (bqux && BranchCount != 0)
				{
					if (bque.ActiveFieldItem() == null)
					{
						if (Fields != null && Fields.Count != 0 && left+1 < bque.DataLeft)
						{
							cell = bquf.aifr(left+1,bottom,false);
							cell.SetText (StringPool.Lookup (-187720007));
							ApplyDefaultStyle(cell);
						}
						else if (RowCount ==0 && ColumnCount==0 && BranchCount>0)
						{
							
							cell = bquf.aifr(left, bottom, false);
							cell.SetText (StringPool.Lookup (-187720007));
							ApplyDefaultStyle(cell);
						}
					}
					else if (Fields != null && Fields.Count!=0)
					{
						cell = bquf.aifr(left, bottom, false);
						cell.SetText (StringPool.Lookup (-187720007));
						ApplyDefaultStyle(cell);
					}
				}
			}
		}
		else // no column fields
		{
			if (bqux)
			{
				WriteSectionSpans(left, bottom);
			}
		}

		//draw row tuples
		if (RowCount != 0)
		{
			
			// These trackers hold the previous row field's flags. When that field had both brxn()
			// and brxd(), the current header is skipped and tupleCount grows, which moves later
			// headers up by one. Example: if field 0 is flagged, field 1 is skipped and field 2 is
			// written at top+1.
			bool previousShowItemLabels=bque.RowFields()[0].brxn();
			bool previousSubTotal=bque.RowFields()[0].brxd();
			int tupleCount=0;
			int currentRowIndex;
			// Column used for row headers when there are no column fields: left+1 in the two
			// listed cases, else left.
			if (bque.ActiveFieldItem() == null && bque.ampf())
			{
				currentRowIndex=left+1;
			}
			else if (!Environment.bcwg().apos() && bque.GetKind() == ChartType3.BCIXQ_Tabular && ColumnCount == 0
				&& RowCount != 0 && BranchCount == 0)
			{
				currentRowIndex=left+1;
			}
			else
			{
				currentRowIndex=left;
			}
			for (int i=0; i<RowCount; i++)
			{
				ColumnInfo5 ieiVar = bque.RowFields()[i];
				
				if (previousShowItemLabels && i > 0 && previousSubTotal)
				{
					previousShowItemLabels = bque.RowFields()[i].brxn();
					previousSubTotal = bque.RowFields()[i].brxd();
					tupleCount++;
					continue;
				}

				if (ColumnCount != 0)
				{
					// When IsVisibleFlag() is false no header is written, but the trackers still
					// advance and tupleCount stays unchanged.
					if (bque.IsVisibleFlag () == false)
					{
						previousShowItemLabels = bque.RowFields()[i].brxn();
						previousSubTotal = bque.RowFields()[i].brxd();
						continue;
					}
					else if (ColumnCount == 1)
					{
						if ((bque.ColumnFields()[0].bruj == -2 || bque.ColumnFields()[0].bruj == 65534) && !bque.ampf() && bque.IsDrawn)
						{
							cell = bquf.aifr(left, top+i - tupleCount, false);
							WriteHeader(ieiVar, i, cell, previousShowItemLabels, previousSubTotal);
						}
						else
						{
							// left + 1 + ColumnCount - 1 equals left + ColumnCount, the column
							// just after the column-field headers.
							cell = bquf.aifr(left + 1 + ColumnCount - 1, top+i - tupleCount, false);
							WriteHeader(ieiVar, i, cell, previousShowItemLabels, previousSubTotal);
						}
					}
					else
					{
						cell = bquf.aifr(left + 1 + ColumnCount - 1, top+i - tupleCount, false);
						WriteHeader(ieiVar, i, cell ,previousShowItemLabels, previousSubTotal);
					}
				}
				else
				{
					cell = bquf.aifr(currentRowIndex, top+i - tupleCount, false);
					WriteHeader(ieiVar, i, cell, previousShowItemLabels, previousSubTotal);
				}

				previousShowItemLabels = bque.RowFields()[i].brxn();
				previousSubTotal = bque.RowFields()[i].brxd();
			}

			if (bqux)
			{
				WriteRowSpans(rows,top);
			}
			// With series names and bqut, every non-total row is written through bqwd at rows+n
			// and the method returns, skipping the per-row checks below.
			if (HasSeriesNames && bqut)
			{
				int seriesCount = Fields.Count;
				for (int n = 0; n < seriesCount; n++)
				{
					DataRow2 seriesRow = Fields[n];
					if (seriesRow.avfh() != ActionKind.BCPY_TotalOrSubTotal)
					{
						bqwd(rows + n, bottom, seriesRow, seriesRow.avff, dg);
					}
				}
				return;
			}
		
			int tupleNumber = Fields.Count;
			int tupleValueOffset = ColumnSources != null ? ColumnSources.Count : 0;
		
			for (int j=0; j<tupleNumber; j++)
			{
				DataRow2 epVar = Fields[j];
				bool isGrandTotalTuple = epVar.avfh()==ActionKind.BCPY_TotalOrSubTotal;
				// A row whose field shows labels, is subtotaled and whose item at that level is
				// not selected, and which is not a grand total, gets restyling only.
				bool nextLabelIsLabeled =
					epVar.avfg() < RowCount - 1
					&&
					bque.RowFields()[epVar.avfg()].brvu()
					&&
					epVar[epVar.avfg()] != 32767

					&& !bque.RowFields()[epVar.avfg()].brux()[epVar[epVar.avfg()]].IsSelected()

					&&
					bque.RowFields()[epVar.avfg()].brxd()

					&&
					!(epVar.avfh()==ActionKind.BCPY_GrandTotal);

				// Example: with the active field's brxg()=1, RowCount=3 and avfj()=2, the test 2-1
				// <= 1 holds, so the row counts as a multiple total.
				bool isMultipleTotal = epVar.avfh()!=ActionKind.BCPY_GrandTotal
					&& epVar.avfo()
					&& !epVar.avfm()
					&&
					((bque.ActiveFieldItem().brxg() < RowCount - 1 && epVar.avfj() - 1 <= bque.ActiveFieldItem().brxg())
					||
					(bque.ActiveFieldItem().brxg () == RowCount - 1 && !(epVar.avfj () > bque.ActiveFieldItem().brxg())));

				// Matching rows only receive changed styles across tupleValueOffset cells; all
				// other rows are written by bqwd.
				if (isGrandTotalTuple||nextLabelIsLabeled||isMultipleTotal)
				{
					cell = null;
					for (int x = 0; x < tupleValueOffset; x++)
					{
						
						CellFormat7 cf = FindChangedStyle(rows + j, bottom + x);
						if (cf != null)
						{
							cell=bquf.aifr(rows + j,bottom + x,false);
							ApplyStyle(cell,cf);
						}
					}
				}
				else
				{
					bqwd(rows+j, bottom, epVar, epVar.avff, dg);
				}
					
			}
		}
		else
			// no row fields
		{
			// Without row fields, a pooled label goes to (rows, top) and values are written with a
			// null row through bqwb when HasValueMarker is set, else through bqwd.
			if (bqux && BranchCount != 0)
			{
				cell = bquf.aifr(rows,top,false);
				cell.SetText (StringPool.Lookup (-187720007));
				ApplyDefaultStyle(cell);
				if (HasValueMarker)
				{
					bqwb(rows,bottom,null,bqul,dg);
				}
				else
				{
					bqwd(rows,bottom,null,bqul,dg);
				}
			}
		}
	}

	

	private string FormatValue(NavigationItem val1,CellFormat7 dat)
	{
		ColumnDef vt = val1.GetItemDefinition();

		// A missing or null-kind definition falls back to the item's key when it is non-empty,
		// else to BlankText.
		if (vt == null || vt.syk() == ValueKind6.DOBV_Null)
		{
			string result = val1.GetKey();

			if (result != null)
			{
				if (result.Length > 0)
					return result;
			}
			return BlankText;
		}
		else if (vt.syk() == ValueKind6.DOBV_Number)
		{
			// For numbers, acnt() chooses between two pooled strings.
			if (!vt.acnt ())
				return StringPool.Lookup (-187751061);
			else
				return StringPool.Lookup (-187751066);
		}
		else if (vt.syk() == ValueKind6.DOBV_Date)
		{
			System.DateTime obj = vt.akkf();
			// For dates, a non-empty custom format string bmkz() takes precedence, then a non-zero
			// numeric format bmkv(); otherwise the DateTime's default string is used.
			if (!(dat.bmkz()).Equals(string.Empty))
			{
				
				return Environment.bcwg().apni().bsnp().bryl(
					dat.bmkz(), obj,false).ofm();
			}
			else if (dat.bmkv() != 0)
			{
				
				return Environment.bcwg().apni().bsnp().bryl(
					dat.bmkv(), obj).ofm();

			}
			else
				return obj+"";
		}
		else if (vt.syk() == ValueKind6.DOBV_Double) 
		{
			double dv = vt.syn();

			// Whole doubles print without decimals through the long cast: 3.0 gives "3" and 2.5
			// gives "2.5".
			if (dv == (long)dv)
				return ((long)dv).ToString();
			else
				return dv.ToString();
		}
		else if (vt.syk() == ValueKind6.DOBV_Integer ||
				vt.syk() == ValueKind6.DOBV_Complex)
		{
			return vt.sym();
		}
		
		return BlankText;
	}

	private object GetValueObject(NavigationItem val1)
	{
		ColumnDef vt = val1.GetItemDefinition();

		// Uses the same key/BlankText fallback as FormatValue; dates come from GetDate and every
		// other kind from GetValue.
		if (vt == null || vt.syk() == ValueKind6.DOBV_Null)
		{
			string result = val1.GetKey();

			if (result != null)
			{
				if (result.Length > 0)
					return result;
			}
			return BlankText;
		}
		else if (vt.syk() == ValueKind6.DOBV_Date)
		{
			return val1.GetDate();
		}
		
		return val1.GetValue();
	}

	private int CountFlagged(CacheItemStore fields, int level)
	{
		int total = 0;
		for (int i=0;i<level;i++) {
			ColumnInfo5 ei = fields[i];
			// Counts fields among the first `level` that have both brxn() and brxd(), or that have
			// brxf() while amlt and ColumnsVisible hold; && binds tighter than ||.
			if (ei.brxn()  && ei.brxd() ||
				ei.brxf() && bque.amlt && bque.ColumnsVisible )
			
			{
				total++;
			}
		}
		return total;
	}
	#endregion
	#endregion Drawing
}
