/*
 * Turns a list of selected cells into grid coordinate pairs, appending each pair as an int[2] to a
 * caller-supplied ArrayList. The Collect methods choose the region: the far Right/Bottom edges,
 * the band before the data rectangle on one side, or the data rectangle itself. Each one first
 * sorts the cells into row, column and page lists with SplitByAxis, then calls ResolveTracks to
 * narrow an axis to the rows that match the cells. ResolveTracks picks a kind code, asks
 * GetTrackIndices for candidate positions in columnHeaders or colBands, and prunes them with
 * FilterTracks. Tracks are offsets added to layout bounds such as DataLeft and amlk, so the layout
 * and axis fields must already be set for the current pass.
 */
using System;
using System.Collections;

internal sealed partial class BorderPainter3
{
	/// <summary>
	/// Appends pairs for the side or sides flagged by rowSide and columnSide, and returns without
	/// adding anything when the layout check for a requested side fails. A cell index idx becomes a
	/// position counted back from the far edge, Right - spanOffset + 1 + idx; with Right 10 and
	/// spanOffset 3, indices 0, 1, 2 give 8, 9, 10. The same formula is used with Bottom for the
	/// second coordinate.
	/// </summary>
	private void CollectBothAxes(CellList cells, ArrayList targets, DrawState state, bool rowSide, bool columnSide)
	{
		if (rowSide && columnSide)
		{
			// Both sides need both layout checks to pass; otherwise nothing is added.
			if (layout.ampe() && layout.ampg())
			{
				ArrayList rowItems = new ArrayList();
				ArrayList columnItems = new ArrayList();
				ArrayList pageItems = new ArrayList();
				SplitByAxis(cells, rowItems, columnItems, pageItems);
				ArrayList indices = new ArrayList();
				// For the brtg axis, the ktq indices of every row item, in the level order
				// SplitByAxis gives, spread across the first coordinate while the second stays on
				// Bottom.
				if (axis == LayoutMode.brtg)
				{
					for (int i = 0; i < rowItems.Count; i++)
					{
						CellValue4 item = (CellValue4)rowItems[i];
						for (int j = 0; j < item.ktq.Count; j++)
						{
							indices.Add(item.ktq[j]);
						}
					}
					for (int k = 0; k < indices.Count; k++)
					{
						targets.Add(new int[2]
						{
							layout.Right - spanOffset + 1 + (int)indices[k],
							layout.Bottom
						});
					}
					return;
				}
				// For brth the roles swap: column item indices move the second coordinate and the
				// first stays on Right.
				if (axis == LayoutMode.brth)
				{
					for (int l = 0; l < columnItems.Count; l++)
					{
						CellValue4 item = (CellValue4)columnItems[l];
						for (int m = 0; m < item.ktq.Count; m++)
						{
							indices.Add(item.ktq[m]);
						}
					}
					for (int n = 0; n < indices.Count; n++)
					{
						targets.Add(new int[2]
						{
							layout.Right,
							layout.Bottom - spanOffset + 1 + (int)indices[n]
						});
					}
					return;
				}
				// For any other axis a single pair at the Right/Bottom corner is added.
				targets.Add(new int[2]
				{
					layout.Right,
					layout.Bottom
				});
			}
			return;
		}
		// Only rowSide is set here; tracks are resolved from the column items and set the second
		// coordinate as amlk + track.
		if (rowSide)
		{
			if (!layout.ampe())
			{
				return;
			}
			ArrayList rowItems = new ArrayList();
			ArrayList columnItems = new ArrayList();
			ArrayList pageItems = new ArrayList();
			// With no cells at all, every pair in the rectangle DataLeft..Right by amlk..Bottom is
			// added, both ends inclusive.
			if (cells.Count == 0)
			{
				for (int row = layout.DataLeft; row <= layout.Right; row++)
				{
					for (int column = layout.amlk; column <= layout.Bottom; column++)
					{
						targets.Add(new int[2]
						{
							row,
							column
						});
					}
				}
				return;
			}
			SplitByAxis(cells, rowItems, columnItems, pageItems);
			// If no cell falls on the brth axis there are no tracks to place, so nothing is added
			// even when row items exist.
			if (columnItems.Count == 0)
			{
				return;
			}
			ArrayList tracks = ResolveTracks(columnItems, LayoutMode.brth, state.IsDirty);
			if (axis == LayoutMode.brtg)
			{
				if (rowItems.Count <= 0)
				{
					return;
				}
				ArrayList indices = new ArrayList();
				for (int i = 0; i < rowItems.Count; i++)
				{
					CellValue4 item = (CellValue4)rowItems[i];
					for (int j = 0; j < item.ktq.Count; j++)
					{
						indices.Add(item.ktq[j]);
					}
				}
				// Every track is paired with every index, so 2 tracks and 3 indices give 6 pairs.
				for (int k = 0; k < tracks.Count; k++)
				{
					for (int l = 0; l < indices.Count; l++)
					{
						targets.Add(new int[2]
						{
							layout.Right - spanOffset + 1 + (int)indices[l],
							layout.amlk + (int)tracks[k]
						});
					}
				}
			}
			else
			{
				for (int m = 0; m < tracks.Count; m++)
				{
					targets.Add(new int[2]
					{
						layout.Right,
						layout.amlk + (int)tracks[m]
					});
				}
			}
		}
		else
		{
			// Reached when rowSide is false; columnSide alone mirrors the rowSide branch with the
			// axes swapped, offsetting tracks from DataLeft and indices from Bottom.
			if (!columnSide || !layout.ampg())
			{
				return;
			}
			ArrayList rowItems = new ArrayList();
			ArrayList columnItems = new ArrayList();
			ArrayList pageItems = new ArrayList();
			SplitByAxis(cells, rowItems, columnItems, pageItems);
			// SplitByAxis has already run, but an empty cell list still falls back to the whole
			// DataLeft..Right by amlk..Bottom rectangle.
			if (cells.Count == 0)
			{
				for (int row = layout.DataLeft; row <= layout.Right; row++)
				{
					for (int column = layout.amlk; column <= layout.Bottom; column++)
					{
						targets.Add(new int[2]
						{
							row,
							column
						});
					}
				}
				return;
			}
			if (rowItems.Count == 0)
			{
				return;
			}
			ArrayList tracks = ResolveTracks(rowItems, LayoutMode.brtg, state.IsDirty);
			if (axis == LayoutMode.brth)
			{
				if (columnItems.Count <= 0)
				{
					return;
				}
				ArrayList indices = new ArrayList();
				for (int i = 0; i < columnItems.Count; i++)
				{
					CellValue4 item = (CellValue4)columnItems[i];
					for (int j = 0; j < item.ktq.Count; j++)
					{
						indices.Add(item.ktq[j]);
					}
				}
				for (int k = 0; k < tracks.Count; k++)
				{
					for (int l = 0; l < indices.Count; l++)
					{
						targets.Add(new int[2]
						{
							layout.DataLeft + (int)tracks[k],
							layout.Bottom - spanOffset + 1 + (int)indices[l]
						});
					}
				}
			}
			else
			{
				for (int m = 0; m < tracks.Count; m++)
				{
					targets.Add(new int[2]
					{
						layout.DataLeft + (int)tracks[m],
						layout.Bottom
					});
				}
			}
		}
	}

	/// <summary>
	/// Adds pairs for the band before the rectangle that CollectCells covers: second coordinates
	/// from Top up to amlk - 1 when rowSide is set, first coordinates from amle (or amle + 1) up to
	/// DataLeft - 1 otherwise. If rowSide is set but layout.ampe() fails, control falls into the
	/// else branch, which returns at once because rowSide is true.
	/// </summary>
	private void CollectOneAxis(CellList cells, ArrayList targets, DrawState state, bool rowSide)
	{
		if (rowSide && layout.ampe())
		{
			// spread is set only for the brtg axis; each position is then repeated once per
			// collected ktq index, with the first coordinate counted back from Right, instead of a
			// single pair on Right.
			bool spread = false;
			ArrayList indices = new ArrayList();
			if (axis == LayoutMode.brtg)
			{
				spread = true;
				ArrayList rowItems = new ArrayList();
				ArrayList columnItems = new ArrayList();
				ArrayList pageItems = new ArrayList();
				SplitByAxis(cells, rowItems, columnItems, pageItems);
				for (int i = 0; i < rowItems.Count; i++)
				{
					CellValue4 item = (CellValue4)rowItems[i];
					for (int j = 0; j < item.ktq.Count; j++)
					{
						indices.Add(item.ktq[j]);
					}
				}
			}
			if (state.IsFrozen())
			{
				// An Offset of 255 (byte.MaxValue) selects the single position amlk - 1.
				if (state.Offset == byte.MaxValue)
				{
					if (spread)
					{
						for (int k = 0; k < indices.Count; k++)
						{
							targets.Add(new int[2]
							{
								layout.Right - spanOffset + 1 + (int)indices[k],
								layout.amlk - 1
							});
						}
					}
					else
					{
						targets.Add(new int[2]
						{
							layout.Right,
							layout.amlk - 1
						});
					}
				}
				else
				{
					// Otherwise the range runs from Top + Offset to Top + Thickness inclusive but
					// stops before amlk; with Top 2, Offset 0, Thickness 5 and amlk 4, only 2 and
					// 3 are added.
					for (int column = layout.Top + state.Offset; column <= layout.Top + state.Thickness; column++)
					{
						if (column >= layout.amlk)
						{
							break;
						}
						if (spread)
						{
							for (int m = 0; m < indices.Count; m++)
							{
								targets.Add(new int[2]
								{
									layout.Right - spanOffset + 1 + (int)indices[m],
									column
								});
							}
						}
						else
						{
							targets.Add(new int[2]
							{
								layout.Right,
								column
							});
						}
					}
				}
			}
			else
			{
				// When not frozen the whole range Top..amlk - 1 is used; with Top 2 and amlk 5 the
				// loop runs n = 0..2 and adds 2, 3 and 4. If amlk equals Top nothing is added.
				for (int n = 0; n <= layout.amlk - 1 - layout.Top; n++)
				{
					if (spread)
					{
						for (int p = 0; p < indices.Count; p++)
						{
							targets.Add(new int[2]
							{
								layout.Right - spanOffset + 1 + (int)indices[p],
								layout.Top + n
							});
						}
					}
					else
					{
						targets.Add(new int[2]
						{
							layout.Right,
							layout.Top + n
						});
					}
				}
			}
		}
		else
		{
			if (rowSide || !layout.ampg())
			{
				return;
			}
			bool spread = false;
			ArrayList indices = new ArrayList();
			if (axis == LayoutMode.brth)
			{
				spread = true;
				ArrayList rowItems = new ArrayList();
				ArrayList columnItems = new ArrayList();
				ArrayList pageItems = new ArrayList();
				SplitByAxis(cells, rowItems, columnItems, pageItems);
				for (int i = 0; i < columnItems.Count; i++)
				{
					CellValue4 item = (CellValue4)columnItems[i];
					for (int j = 0; j < item.ktq.Count; j++)
					{
						indices.Add(item.ktq[j]);
					}
				}
			}
			// The first-coordinate range starts at amle + 1, or at amle itself when leadingCount
			// is zero.
			int start = layout.amle + 1;
			if (leadingCount == 0)
			{
				start = layout.amle;
			}
			if (state.IsFrozen())
			{
				// A Weight of 255 selects the single position DataLeft - 1.
				if (state.Weight == byte.MaxValue)
				{
					if (spread)
					{
						for (int k = 0; k < indices.Count; k++)
						{
							targets.Add(new int[2]
							{
								layout.DataLeft - 1,
								layout.Bottom - spanOffset + 1 + (int)indices[k]
							});
						}
					}
					else
					{
						targets.Add(new int[2]
						{
							layout.DataLeft - 1,
							layout.Bottom
						});
					}
				}
				else
				{
					// The range start + Weight to start + Spacing is inclusive and has no cut-off
					// against DataLeft, so Spacing alone sets its end.
					for (int row = start + state.Weight; row <= start + state.Spacing; row++)
					{
						if (spread)
						{
							for (int m = 0; m < indices.Count; m++)
							{
								targets.Add(new int[2]
								{
									row,
									layout.Bottom - spanOffset + 1 + (int)indices[m]
								});
							}
						}
						else
						{
							targets.Add(new int[2]
							{
								row,
								layout.Bottom
							});
						}
					}
				}
			}
			else
			{
				// When not frozen the positions run from start to DataLeft - 1; with amle 1,
				// leadingCount 0 and DataLeft 4 these are 1, 2 and 3.
				for (int row = start; row <= layout.DataLeft - 1; row++)
				{
					if (spread)
					{
						for (int p = 0; p < indices.Count; p++)
						{
							targets.Add(new int[2]
							{
								row,
								layout.Bottom - spanOffset + 1 + (int)indices[p]
							});
						}
					}
					else
					{
						targets.Add(new int[2]
						{
							row,
							layout.Bottom
						});
					}
				}
			}
		}
	}

	/// <summary>
	/// Adds data-rectangle pairs as the cross product of resolved row tracks, offset from DataLeft,
	/// and column tracks, offset from amlk.
	/// </summary>
	private void CollectCells(CellList cells, ArrayList targets, bool dirty)
	{
		ArrayList rowItems = new ArrayList();
		ArrayList columnItems = new ArrayList();
		ArrayList pageItems = new ArrayList();
		SplitByAxis(cells, rowItems, columnItems, pageItems);
		ArrayList rowTracks = null;
		ArrayList columnTracks = null;
		if (rowItems.Count > 0)
		{
			rowTracks = ResolveTracks(rowItems, LayoutMode.brtg, dirty);
		}
		if (columnItems.Count > 0)
		{
			columnTracks = ResolveTracks(columnItems, LayoutMode.brth, dirty);
		}
		// No cell lies on the row or column axis, so the whole rectangle is added.
		if (rowTracks == null && columnTracks == null)
		{
			for (int i = layout.DataLeft; i <= layout.Right; i++)
			{
				for (int j = layout.amlk; j <= layout.Bottom; j++)
				{
					targets.Add(new int[2]
					{
						i,
						j
					});
				}
			}
			return;
		}
		// Some axis had cells, but every axis with cells resolved to no tracks, so nothing is
		// added.
		if ((rowTracks == null || rowTracks.Count == 0) && (columnTracks == null || columnTracks.Count == 0))
		{
			return;
		}
		// An axis without cells is left open: a single track 0 when its count is zero, otherwise
		// every position, since kind 2 passes every row in GetTrackIndices.
		if (rowTracks == null)
		{
			if (leadingCount == 0)
			{
				rowTracks = new ArrayList();
				rowTracks.Add(0);
			}
			else
			{
				rowTracks = GetTrackIndices(LayoutMode.brtg, 2);
			}
		}
		if (columnTracks == null)
		{
			if (trailingCount == 0)
			{
				columnTracks = new ArrayList();
				columnTracks.Add(0);
			}
			else
			{
				columnTracks = GetTrackIndices(LayoutMode.brth, 2);
			}
		}
		// If one axis resolved to an empty list the product is empty and nothing is added.
		for (int k = 0; k < rowTracks.Count; k++)
		{
			for (int l = 0; l < columnTracks.Count; l++)
			{
				targets.Add(new int[2]
				{
					layout.DataLeft + (int)rowTracks[k],
					layout.amlk + (int)columnTracks[l]
				});
			}
		}
	}

	/// <summary>
	/// Removes from tracks the positions whose row does not fit item. Removals are gathered in a
	/// separate list and applied at the end, so the loops over tracks never see it shift.
	/// </summary>
	private void FilterTracks(CellValue4 item, ArrayList tracks, LayoutMode mode, bool strict, byte kind, bool matchLabel, int label)
	{
		ArrayList removed = new ArrayList();
		// With ktq values present, drop starts true: a track survives only if it passes the label
		// and level checks and its row matches one of the values.
		if (item.ktq.Count > 0)
		{
			for (int i = 0; i < tracks.Count; i++)
			{
				bool drop = true;
				DataRow2 row = null;
				row = ((mode != LayoutMode.brtg) ? colBands[(int)tracks[i]] : columnHeaders[(int)tracks[i]]);
				short field = (short)item.ktw();
				int level = 0;
				// Fields -2 and 254 are not looked up in AllFields; they use anchor as their
				// level.
				level = ((field != -2 && field != 254) ? layout.AllFields()[(int)field].brxg() : anchor);
				if (matchLabel && row.avfp() != label)
				{
					drop = true;
				}
				else if (strict && kind == 3 && level != row.avfj() - 1)
				{
					drop = true;
				}
				else if (level > row.avfj() - 1)
				{
					drop = true;
				}
				else
				{
					for (int j = 0; j < item.ktq.Count; j++)
					{
						// For -2/254 items the value is compared with avfp(); for other fields
						// row[level] is compared with the value mapped through MapIndex2.
						if (field == -2 || field == 254)
						{
							if (row.avfp() == (int)item.ktq[j])
							{
								drop = false;
								break;
							}
						}
						else if (row[level] == MapIndex2((int)item.ktq[j], mode, level))
						{
							drop = false;
							break;
						}
					}
				}
				if (drop)
				{
					removed.Add(tracks[i]);
				}
			}
		}
		else if (item.ktq.Count == 0)
		{
			// Without ktq values, a track is removed only when kts(1) holds and the row either
			// fails avfm() or has an avfg() different from the item's field level.
			for (int k = 0; k < tracks.Count; k++)
			{
				DataRow2 row = null;
				row = ((mode != LayoutMode.brtg) ? colBands[(int)tracks[k]] : columnHeaders[(int)tracks[k]]);
				if (item.kts((BranchFlag)1) && (!row.avfm() || layout.AllFields()[(int)item.ktw()].brxg() != row.avfg()))
				{
					removed.Add(tracks[k]);
				}
			}
		}
		// When kts(1) does not hold, rows with avfm() set are kept by taking them back out of
		// removed; l steps back after RemoveAt so the element shifted into slot l is still
		// checked.
		if (!item.kts((BranchFlag)1))
		{
			for (int l = 0; l < removed.Count; l++)
			{
				int index = (int)removed[l];
				DataRow2 row = null;
				row = ((mode != LayoutMode.brtg) ? colBands[index] : columnHeaders[index]);
				if (row.avfm())
				{
					removed.RemoveAt(l);
					l--;
				}
			}
		}
		// 65534 is the value whose short cast is -2. For other fields with ktv() above 2, a row at
		// depth 0 is removed when row[0] is 32767, and at greater depth when any of
		// row[0..depth-1] is not 32767.
		if (item.ktw() != 65534 && item.ktv() > 2)
		{
			int depth = layout.AllFields()[(int)item.ktw()].brxg();
			for (int m = 0; m < tracks.Count; m++)
			{
				int index = (int)tracks[m];
				DataRow2 row = ((mode != LayoutMode.brtg) ? colBands[index] : columnHeaders[index]);
				if (depth == 0)
				{
					if (row[0] == 32767)
					{
						removed.Add(index);
					}
					continue;
				}
				for (int n = 0; n < depth; n++)
				{
					if (row[n] != 32767)
					{
						removed.Add(index);
					}
				}
			}
		}
		// An index may sit in removed several times; each Remove deletes one matching value and
		// later calls for it find nothing.
		for (int p = 0; p < removed.Count; p++)
		{
			tracks.Remove(removed[p]);
		}
	}

	/// <summary>
	/// Translates a cell index into the value compared with row[level]: brtg uses BackwardMap, brth
	/// ForwardMap, each indexed by level. Without a map the index comes back unchanged; past the
	/// map's end it gives -1. With map {4, 7}, index 1 gives 7 and index 2 gives -1.
	/// </summary>
	private int MapIndex2(int index, LayoutMode mode, int level)
	{
		int[] map = null;
		if (mode == LayoutMode.brtg && offsetTable.BackwardMap != null)
		{
			map = offsetTable.BackwardMap[level];
		}
		else if (mode == LayoutMode.brth && offsetTable.ForwardMap != null)
		{
			map = offsetTable.ForwardMap[level];
		}
		if (map == null)
		{
			return index;
		}
		if (index < map.Length)
		{
			return map[index];
		}
		return -1;
	}

	/// <summary>
	/// True when avfg() and avfh() are both 0, store.cbmm() is at least 2, and row[1] through
	/// row[cbmm() - 1] all hold 32767; row[0] is not examined. With cbmm() 3, row[1] and row[2] are
	/// checked.
	/// </summary>
	private bool MatchesPattern(CacheItemStore store, DataRow2 row)
	{
		int last = store.cbmm() - 1;
		bool blank = true;
		for (int i = 1; i <= last; i++)
		{
			blank = blank && row[i] == 32767;
		}
		if (row.avfg() == 0 && (int)row.avfh() == 0 && last > 0 && blank)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Lists positions in columnHeaders (brtg) or colBands (brth) whose row suits kind; any other
	/// mode gives an empty list. Kind 1 keeps rows whose avfh() is nonzero and neither ayrl nor
	/// ayrm. Kind 0 keeps rows with avfh() 0, and on brtg also rejects rows passing MatchesPattern
	/// against RowFields. Other kinds keep every row, except that kind 3 on brtg skips ayrl rows.
	/// </summary>
	private ArrayList GetTrackIndices(LayoutMode mode, byte kind)
	{
		ArrayList list = new ArrayList();
		if (mode == LayoutMode.brtg)
		{
			for (int i = 0; i < columnHeaders.Count; i++)
			{
				DataRow2 row = columnHeaders[i];
				if (kind == 1)
				{
					if ((int)row.avfh() != 0 && row.avfh() != ActionKind.ayrl && row.avfh() != ActionKind.ayrm)
					{
						list.Add(i);
					}
				}
				else if (kind == 0)
				{
					if ((int)row.avfh() == 0 && !MatchesPattern(layout.RowFields(), row))
					{
						list.Add(i);
					}
				}
				else if (kind != 3 || row.avfh() != ActionKind.ayrl)
				{
					list.Add(i);
				}
			}
		}
		else if (mode == LayoutMode.brth)
		{
			for (int j = 0; j < colBands.Count; j++)
			{
				DataRow2 row = colBands[j];
				if (kind == 1)
				{
					if ((int)row.avfh() != 0 && row.avfh() != ActionKind.ayrl && row.avfh() != ActionKind.ayrm)
					{
						list.Add(j);
					}
					continue;
				}
				if (kind != 0 || (int)row.avfh() == 0)
				{
					list.Add(j);
				}
			}
		}
		return list;
	}

	/// <summary>
	/// Sorts cells into the three lists by their field's axis, each list ordered by level through
	/// InsertSorted. Fields -2 and 254 follow the current axis field at level anchor and are
	/// dropped when it is neither brtg nor brth; fields on any axis other than brtg, brth or 4 are
	/// dropped too.
	/// </summary>
	private void SplitByAxis(CellList cells, ArrayList rowItems, ArrayList columnItems, ArrayList pageItems)
	{
		for (int i = 0; i < cells.Count; i++)
		{
			CellValue4 item = cells[i];
			short field = (short)item.ktw();
			if (field == -2 || field == 254)
			{
				if (axis == LayoutMode.brtg)
				{
					InsertSorted(anchor, item, rowItems);
				}
				else if (axis == LayoutMode.brth)
				{
					InsertSorted(anchor, item, columnItems);
				}
				continue;
			}
			LayoutMode fieldAxis = layout.AllFields()[(int)field].bruc;
			switch (fieldAxis)
			{
			case LayoutMode.brtg:
				InsertSorted(layout.AllFields()[(int)field].brxg(), item, rowItems);
				break;
			case LayoutMode.brth:
				InsertSorted(layout.AllFields()[(int)field].brxg(), item, columnItems);
				break;
			case (LayoutMode)4:
				InsertSorted(layout.AllFields()[(int)field].brxg(), item, pageItems);
				break;
			}
		}
	}

	/// <summary>
	/// Places value before the first item with a strictly greater level, so equal levels keep
	/// arrival order. With levels 0, 2, 2 in the list, a new level 2 goes last and a new level 1
	/// goes at position 1.
	/// </summary>
	private void InsertSorted(int level, CellValue4 value, ArrayList items)
	{
		bool inserted = false;
		for (int i = 0; i < items.Count; i++)
		{
			CellValue4 item = (CellValue4)items[i];
			short field = (short)item.ktw();
			int itemLevel = ((field != -2 && field != 254) ? layout.AllFields()[field].brxg() : anchor);
			if (level < itemLevel)
			{
				items.Insert(i, value);
				inserted = true;
				break;
			}
		}
		if (!inserted)
		{
			items.Add(value);
		}
	}

	/// <summary>
	/// items must be non-empty, since its last entry is read at once. The last item, or the one
	/// before a trailing -2 item, picks kind 1 or 3 by ktt() when its ktv() exceeds 1. On brtg with
	/// fewer items than leadingCount, kind 3 is also chosen when the last field is non-negative,
	/// passes brxd() and sits below level leadingCount - 1.
	/// </summary>
	private ArrayList ResolveTracks(ArrayList items, LayoutMode mode, bool dirty)
	{
		byte kind = 0;
		CellValue4 last = (CellValue4)items[items.Count - 1];
		bool matchLabel = false;
		int label = 0;
		if (((CellValue4)items[items.Count - 1]).ktv() > 1)
		{
			kind = ((!((CellValue4)items[items.Count - 1]).ktt()) ? ((byte)1) : ((byte)3));
		}
		else if ((short)last.ktw() == -2 && items.Count >= 2 && ((CellValue4)items[items.Count - 2]).ktv() > 1)
		{
			if (!((CellValue4)items[items.Count - 2]).ktt())
			{
				kind = 1;
				// A trailing -2 item with values becomes a label filter on its first value and is
				// removed from the caller's items list, so it takes no part in the per-item
				// filtering below.
				if (last.ktq.Count > 0)
				{
					matchLabel = true;
					label = (int)last.ktq[0];
					items.RemoveAt(items.Count - 1);
				}
			}
			else
			{
				kind = 3;
			}
		}
		else if (mode == LayoutMode.brtg && items.Count < leadingCount)
		{
			int field = (short)((CellValue4)items[items.Count - 1]).ktw();
			int level = 0;
			level = ((field != -2) ? layout.AllFields()[field].brxg() : anchor);
			if (field >= 0 && level < leadingCount - 1 && layout.AllFields()[field].brxd())
			{
				kind = 3;
			}
		}
		ArrayList tracks = GetTrackIndices(mode, kind);
		// An empty candidate list is returned without filtering.
		if (tracks.Count == 0)
		{
			return tracks;
		}
		for (int i = 0; i < items.Count; i++)
		{
			FilterTracks((CellValue4)items[i], tracks, mode, false, kind, matchLabel, label);
		}
		// For kind 3 on a brxd() field the tracks narrow further: when dirty, to rows with nonzero
		// avfh() other than ayrl and ayrm; otherwise to rows with avfh() 0 whose avfg() equals the
		// level directly or after adding the number of non-brxd fields before that level.
		if (kind == 3)
		{
			short field = (short)((CellValue4)items[items.Count - 1]).ktw();
			if (field != -2 && layout.AllFields()[field].brxd())
			{
				int level = layout.AllFields()[field].brxg();
				ArrayList matched = new ArrayList();
				for (int j = 0; j < tracks.Count; j++)
				{
					// Rows are read from columnHeaders when mode is brtg, otherwise from colBands.
					DataRow2 row = ((mode != LayoutMode.brtg) ? colBands[(int)tracks[j]] : columnHeaders[(int)tracks[j]]);
					if (dirty)
					{
						if ((int)row.avfh() != 0 && row.avfh() != ActionKind.ayrl && row.avfh() != ActionKind.ayrm)
						{
							matched.Add(tracks[j]);
						}
					}
					else if ((int)row.avfh() == 0 && (row.avfg() == level || row.avfg() + CountUnfixed(mode, level) == level))
					{
						matched.Add(tracks[j]);
					}
				}
				// If no row qualifies, the filtered tracks are kept instead of an empty list.
				if (matched.Count > 0)
				{
					tracks = matched;
				}
			}
		}
		return tracks;
	}

	/// <summary>
	/// Counts the fields among the first count entries of layout.amod(mode) whose brxd() is false;
	/// with flags true, false, false and count 3 the result is 2.
	/// </summary>
	private int CountUnfixed(LayoutMode mode, int count)
	{
		int result = 0;
		CacheItemStore store = layout.amod(mode);
		for (int i = 0; i < count; i++)
		{
			if (!store[i].brxd())
			{
				result++;
			}
		}
		return result;
	}

	/// <summary>
	/// Index 0 gives a new CellFormat7 with nothing applied; indices 1 to Outline.Count - 1 give a
	/// new one with bmjm called on that Outline entry; any other index returns null.
	/// </summary>
	private CellFormat7 CreateSelection(int index)
	{
		if (index == 0)
		{
			return new CellFormat7(context);
		}
		CellFormat7 result = null;
		if (index > 0 && index < layout.Outline.Count)
		{
			result = new CellFormat7(context);
			result.bmjm(layout.Outline[index], null);
		}
		return result;
	}
}
