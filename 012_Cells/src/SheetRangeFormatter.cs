/*
 * Sorts a rectangular cell range by one or more keys and then rearranges the worksheet to match.
 * Each key is a CellFormat9 in `commands` that holds a row or column index inside the range, an
 * order where palette value 1 counts as descending, and a mode: colorKind 0 sorts by value,
 * optionally with a custom name list, and kinds 1 and 2 sort by color. BuildResult keeps the keys
 * that fall inside the range and computes a permutation, optionally over outline groups found by
 * ComputeColumnBounds or ComputeRowBounds. It then moves cells, merged regions and anchored shapes
 * to match. ApplyRange and ApplyBounds set the worksheet and range around a single BuildResult
 * call.
 */
using System;
using System.Collections;

internal sealed class SheetRangeFormatter
{
	/// <summary>
	/// Set by SetTarget from the target. AddEntryWithValue registers color styles through it.
	/// </summary>
	[TrackedAttribute]
	internal Workbook workbook;

	/// <summary>
	/// Either a Workbook, an AutoFilter or a Worksheet3. An AutoFilter target overrides `range`
	/// inside CurrentRange and BuildResult.
	/// </summary>
	[TrackedAttribute]
	private object target;

	/// <summary>
	/// The sheet that BuildResult reads and rewrites. ApplyRange sets it and then resets it to
	/// null, so a direct BuildResult call depends on SetTarget having filled it in.
	/// </summary>
	[TrackedAttribute]
	private Worksheet2 worksheet;

	/// <summary>
	/// Becomes true after SetRange. CurrentRange then returns `range` even when the target is an
	/// AutoFilter.
	/// </summary>
	private bool hasRange;

	/// <summary>
	/// The ordered sort keys. Index 0 is the primary key, and the First, Second and Third accessors
	/// address indexes 0, 1 and 2.
	/// </summary>
	private HyeCollection commands;

	internal ViewState3 viewState;

	internal byte flags;

	/// <summary>
	/// When true, ComputeColumnBounds and ComputeRowBounds start one line after the range's first
	/// row or column, so that line is left out of the reordering.
	/// </summary>
	private bool frozen;

	/// <summary>
	/// When true, keys are rows and columns are reordered. When false, keys are columns and rows
	/// are reordered.
	/// </summary>
	private bool vertical;

	/// <summary>
	/// Passed to every ordering call as its negation (!skipBlanks).
	/// </summary>
	private bool skipBlanks;

	/// <summary>
	/// Passed unchanged to every ordering call.
	/// </summary>
	private bool keepGaps;

	/// <summary>
	/// The range bounds. ApplyBounds shows the layout: bhlw is the first row, bhlx the last row,
	/// bhly the first column and bhlz the last column.
	/// </summary>
	private CellRange6 range = CellRange6.bhlv;

	internal bool isActive = true;

	/// <summary>
	/// Creates the key list first, so later key calls never see a null list.
	/// </summary>
	internal SheetRangeFormatter(object target)
	{
		commands = new HyeCollection();
		this.SetTarget(target);
	}

	public HyeCollection Commands()
	{
		return commands;
	}

	/// <summary>
	/// An explicit SetRange value wins. Otherwise an AutoFilter target supplies its own range, and
	/// any other target falls back to the stored default.
	/// </summary>
	internal CellRange6 CurrentRange()
	{
		if (hasRange)
		{
			return range;
		}
		if (target is AutoFilter)
		{
			return ((AutoFilter)target).bnjo();
		}
		return range;
	}

	/// <summary>
	/// Also clears every key, so keys must be added after the range is set.
	/// </summary>
	internal void SetRange(CellRange6 value)
	{
		hasRange = true;
		range = value;
		commands.Clear();
	}

	internal object Target()
	{
		return target;
	}

	/// <summary>
	/// A Workbook target sets only `workbook` and leaves `worksheet` unchanged. AutoFilter and
	/// Worksheet3 targets set both fields through the same opj/oph pair. Any other type only
	/// changes `target`.
	/// </summary>
	internal void SetTarget(object value)
	{
		target = value;
		if (value is Workbook)
		{
			workbook = (Workbook)value;
			return;
		}
		if (value is AutoFilter)
		{
			AutoFilter filter = (AutoFilter)value;
			worksheet = filter.bnjm().opj();
			workbook = filter.bnjm().oph();
		}
		else if (value is Worksheet3)
		{
			Worksheet3 sheet = (Worksheet3)value;
			worksheet = sheet.opj();
			workbook = sheet.oph();
		}
	}

	/// <summary>
	/// Clears skipBlanks and frozen and replaces the key list. Vertical, keepGaps, range and target
	/// keep their values.
	/// </summary>
	public void Reset()
	{
		skipBlanks = false;
		frozen = false;
		commands = new HyeCollection();
	}

	public bool IsFrozen()
	{
		return frozen;
	}

	public void SetFrozen(bool value)
	{
		frozen = value;
	}

	/// <summary>
	/// Appends a value-mode key: colorKind keeps its default and no name list is set.
	/// </summary>
	public void AddEntry(int key, AlignmentKind2 order)
	{
		CellFormat9 command = new CellFormat9(this);
		command.themeIndex = key;
		command.palette = order;
		commands.Add(command);
	}

	/// <summary>
	/// Appends a value-mode key that carries a custom name list in `nameList`. BuildResult treats
	/// any key with a non-null `nameList` as name-ordered.
	/// </summary>
	public void AddNamedEntry(int key, AlignmentKind2 order, string names)
	{
		CellFormat9 command = new CellFormat9(this);
		command.themeIndex = key;
		command.palette = order;
		command.nameList = names;
		commands.Add(command);
	}

	/// <summary>
	/// A value that does not match its kind falls back to AddEntry, so a key is added in every
	/// case. This covers a null value, a non-string value for kind 0, a non-Color value for kinds 1
	/// and 2, and any other kind. For example, kind 1 with a string value adds a plain value key.
	/// </summary>
	public void AddEntryWithValue(int key, ColorKind kind, AlignmentKind2 order, object value)
	{
		bool added = false;
		switch ((int)kind)
		{
		case 0:
			if (value == null)
			{
				break;
			}
			if (value is string[])
			{
				AddEntryWithValues(key, order, (string[])value);
				added = true;
			}
			else if (value is string)
			{
				AddNamedEntry(key, order, (string)value);
				added = true;
			}
			break;
		case 1:
		case 2:
		{
			if (value == null || !(value is System.Drawing.Color))
			{
				break;
			}
			// A new style receives the color. Kind 1 sets it directly through bmjl, and kind 2
			// sets it on the object returned by bmkp.
			CellFormat7 style = new CellFormat7(workbook.GetWorksheets());
			if (kind == (ColorKind)1)
			{
				style.bmjl((System.Drawing.Color)value);
			}
			else
			{
				style.bmkp().tig((System.Drawing.Color)value);
			}
			// The index returned by registering the style is what the key stores. Kinds 1 and 2
			// later read it back through GetDisplayColor.
			int styleIndex = workbook.GetWorksheets().bcxd().qet(style);
			CellFormat9 command = new CellFormat9(this);
			command.themeIndex = key;
			command.palette = order;
			command.colorKind = kind;
			command.SetPaletteIndex(styleIndex);
			commands.Add(command);
			added = true;
			break;
		}
		}
		if (!added)
		{
			AddEntry(key, order);
		}
	}

	/// <summary>
	/// Same as AddNamedEntry, but the names arrive as an array through SetNameList.
	/// </summary>
	public void AddEntryWithValues(int key, AlignmentKind2 order, string[] names)
	{
		CellFormat9 command = new CellFormat9(this);
		command.themeIndex = key;
		command.palette = order;
		command.SetNameList(names);
		commands.Add(command);
	}

	/// <summary>
	/// Appends an already built key without changing any of its fields.
	/// </summary>
	internal void AddItem(CellFormat9 item)
	{
		commands.Add(item);
	}

	/// <summary>
	/// Returns -1 when there are no keys, so callers can tell an empty list apart from key index 0.
	/// </summary>
	public int FirstValue()
	{
		if (commands.Count > 0)
		{
			return commands[0].GetThemeIndex();
		}
		return -1;
	}

	/// <summary>
	/// With no keys, a new key is appended carrying only this value.
	/// </summary>
	public void SetFirstValue(int value)
	{
		if (commands.Count > 0)
		{
			commands[0].themeIndex = value;
			return;
		}
		CellFormat9 command = new CellFormat9(this);
		command.themeIndex = value;
		commands.Add(command);
	}

	/// <summary>
	/// Returns order 0 when there are no keys.
	/// </summary>
	public AlignmentKind2 FirstKind()
	{
		if (commands.Count > 0)
		{
			return commands[0].GetPalette();
		}
		return (AlignmentKind2)0;
	}

	public void SetFirstKind(AlignmentKind2 value)
	{
		if (commands.Count > 0)
		{
			commands[0].palette = value;
			return;
		}
		CellFormat9 command = new CellFormat9(this);
		command.palette = value;
		commands.Add(command);
	}

	public int SecondValue()
	{
		if (commands.Count > 1)
		{
			return commands[1].GetThemeIndex();
		}
		return -1;
	}

	/// <summary>
	/// With fewer than two keys a new key is appended at position Count. On an empty list it
	/// therefore becomes the first key, not the second.
	/// </summary>
	public void SetSecondValue(int value)
	{
		if (commands.Count > 1)
		{
			commands[1].themeIndex = value;
			return;
		}
		CellFormat9 command = new CellFormat9(this);
		command.themeIndex = value;
		commands.Add(command);
	}

	public AlignmentKind2 SecondKind()
	{
		if (commands.Count > 1)
		{
			return commands[1].GetPalette();
		}
		return (AlignmentKind2)0;
	}

	public void SetSecondKind(AlignmentKind2 value)
	{
		if (commands.Count > 1)
		{
			commands[1].palette = value;
			return;
		}
		CellFormat9 command = new CellFormat9(this);
		command.palette = value;
		commands.Add(command);
	}

	public int ThirdValue()
	{
		if (commands.Count > 2)
		{
			return commands[2].GetThemeIndex();
		}
		return -1;
	}

	/// <summary>
	/// As with the other setters, the appended key lands at position Count. With one key present,
	/// it becomes the second key.
	/// </summary>
	public void SetThirdValue(int value)
	{
		if (commands.Count > 2)
		{
			commands[2].themeIndex = value;
			return;
		}
		CellFormat9 command = new CellFormat9(this);
		command.themeIndex = value;
		commands.Add(command);
	}

	public AlignmentKind2 ThirdKind()
	{
		if (commands.Count > 2)
		{
			return commands[2].GetPalette();
		}
		return (AlignmentKind2)0;
	}

	public void SetThirdKind(AlignmentKind2 value)
	{
		if (commands.Count > 2)
		{
			commands[2].palette = value;
			return;
		}
		CellFormat9 command = new CellFormat9(this);
		command.palette = value;
		commands.Add(command);
	}

	public bool IsVertical()
	{
		return vertical;
	}

	public void SetVertical(bool value)
	{
		vertical = value;
	}

	public bool SkipBlanks()
	{
		return skipBlanks;
	}

	public void SetSkipBlanks(bool value)
	{
		skipBlanks = value;
	}

	public bool KeepGaps()
	{
		return keepGaps;
	}

	public void SetKeepGaps(bool value)
	{
		keepGaps = value;
	}

	/// <summary>
	/// Packs the four numbers into a CellRange6 with the same field layout that BuildResult reads.
	/// </summary>
	public int[] ApplyBounds(Worksheet2 sheet, int firstRow, int firstColumn, int lastRow, int lastColumn)
	{
		CellRange6 bounds = default(CellRange6);
		bounds.bhlw = firstRow;
		bounds.bhly = firstColumn;
		bounds.bhlx = lastRow;
		bounds.bhlz = lastColumn;
		return ApplyRange(sheet, bounds);
	}

	/// <summary>
	/// The new range stays in `range` after the call. Only `worksheet` is reset.
	/// </summary>
	public int[] ApplyRange(Worksheet2 sheet, CellRange6 bounds)
	{
		worksheet = sheet;
		range = bounds;
		int[] result = BuildResult();
		worksheet = null;
		return result;
	}

	/// <summary>
	/// Returns null when no key lies inside the range, when the span to reorder is a single line,
	/// or when the computed order leaves every line in place. Otherwise it returns the new order as
	/// absolute row or column numbers, after moving the cells.
	/// </summary>
	public int[] BuildResult()
	{
		// An AutoFilter target replaces the range on every call, even one passed to ApplyRange.
		if (target is AutoFilter)
		{
			AutoFilter filter = (AutoFilter)target;
			range = filter.bnjo();
		}
		// The workbook's CalculateFormulas(false) runs before any key values are read.
		worksheet.aihd().bcwg().CalculateFormulas(false);
		int firstKey;
		int lastKey;
		// A key must lie between these bounds. For vertical sorting the keys are rows, so the row
		// bounds apply; otherwise the column bounds apply.
		if (vertical)
		{
			firstKey = range.bhlw;
			lastKey = range.bhlx;
		}
		else
		{
			firstKey = range.bhly;
			lastKey = range.bhlz;
		}
		int[] selected = new int[commands.Count];
		int selectedCount = 0;
		bool hasDescending = false;
		bool allValues = true;
		bool hasNames = false;
		// Keys outside the bounds, and keys with colorKind 3, are skipped. Example: with key
		// bounds 2..6 and key indexes 1, 4 and 7, only 4 is kept and selectedCount is 1. The name
		// and descending flags are gathered only from value keys.
		for (int i = 0; i < commands.Count; i++)
		{
			CellFormat9 command = commands[i];
			if (command.themeIndex <= lastKey && command.themeIndex >= firstKey && command.colorKind != (ColorKind)3)
			{
				selected[selectedCount++] = i;
				if ((int)command.colorKind != 0)
				{
					allValues = false;
				}
				else
				{
					if (!hasNames && command.nameList != null)
					{
						hasNames = true;
					}
					if (!hasDescending && command.palette == (AlignmentKind2)1)
					{
						hasDescending = true;
					}
				}
			}
		}
		if (selectedCount == 0)
		{
			return null;
		}
		int outerStart;
		int[] groupOffsets;
		int outerEnd;
		int innerStart;
		int innerEnd;
		// The bounds array is read as outer start, outer end, inner start and inner end.
		// groupOffsets is non-null only when outline groups decide the units being moved.
		if (vertical)
		{
			int[] columnBounds = new int[4];
			groupOffsets = ComputeColumnBounds(columnBounds);
			outerStart = columnBounds[0];
			outerEnd = columnBounds[1];
			innerStart = columnBounds[2];
			innerEnd = columnBounds[3];
		}
		else
		{
			int[] rowBounds = new int[4];
			groupOffsets = ComputeRowBounds(rowBounds);
			outerStart = rowBounds[0];
			outerEnd = rowBounds[1];
			innerStart = rowBounds[2];
			innerEnd = rowBounds[3];
		}
		if (innerStart == innerEnd)
		{
			return null;
		}
		bool hasGroups = groupOffsets != null;
		int[] order = null;
		// When every key sorts by value, one area is built per key. Each area covers the inner
		// span along the key's row or column, and a single ArrayViewFactory call orders all keys
		// together. Name lists, outline groups and the plain case each take a separate path.
		if (allValues)
		{
			EvalContext context = CellFormatMerger.CreateContext(worksheet.workbook, (ContextKind)3);
			// The descending bits are allocated only when some key is descending. Otherwise null
			// is passed.
			BitArrayBase descending = (hasDescending ? BitArrayBase.bglq(selectedCount) : null);
			if (hasNames)
			{
				// Name-ordered keys need cursors plus one name index per key. Keys without names
				// leave a null slot in nameIndexes.
				ICursor[] cursors = new ICursor[selectedCount];
				System.Collections.Hashtable[] nameIndexes = new System.Collections.Hashtable[selectedCount];
				for (int i = 0; i < selectedCount; i++)
				{
					CellFormat9 command = commands[selected[i]];
					if (hasDescending && command.palette == (AlignmentKind2)1)
					{
						descending[i] = true;
					}
					AreaToken area;
					if (vertical)
					{
						area = AreaToken.brjc(command.themeIndex, innerStart, command.themeIndex, innerEnd);
					}
					else
					{
						area = AreaToken.brjc(innerStart, command.themeIndex, innerEnd, command.themeIndex);
					}
					if (command.nameList != null)
					{
						nameIndexes[i] = command.GetNameIndex();
					}
					if (hasGroups)
					{
						// With groups, MaskedView narrows the cursor to the group offsets, so
						// ordering works on groups rather than on single lines.
						cursors[i] = new MaskedView(SpanCursor.ResolveRange(context, area, false), groupOffsets, false, area.brjy());
					}
					else
					{
						cursors[i] = SpanCursor.ResolveRange(context, area, false);
					}
				}
				order = ArrayViewFactory.ComputeMergedIndices(cursors, context, descending, !skipBlanks, keepGaps, nameIndexes);
				// Each cursor gets SetFlag(true) once ordering has used it.
				foreach (ICursor cursor in cursors)
				{
					((ComponentBase)cursor).SetFlag(true);
				}
			}
			else if (hasGroups)
			{
				ICursor[] cursors = new ICursor[selectedCount];
				for (int i = 0; i < selectedCount; i++)
				{
					CellFormat9 command = commands[selected[i]];
					if (hasDescending && command.palette == (AlignmentKind2)1)
					{
						descending[i] = true;
					}
					AreaToken area;
					if (vertical)
					{
						area = AreaToken.brjc(command.themeIndex, innerStart, command.themeIndex, innerEnd);
					}
					else
					{
						area = AreaToken.brjc(innerStart, command.themeIndex, innerEnd, command.themeIndex);
					}
					cursors[i] = new MaskedView(SpanCursor.ResolveRange(context, area, false), groupOffsets, false, area.brjy());
				}
				order = ArrayViewFactory.ComputeDiffRanges((AreaToken[])null, cursors, context, descending, !skipBlanks, keepGaps);
				foreach (ICursor cursor in cursors)
				{
					((ComponentBase)cursor).SetFlag(true);
				}
			}
			else
			{
				AreaToken[] areas = new AreaToken[selectedCount];
				for (int i = 0; i < selectedCount; i++)
				{
					CellFormat9 command = commands[selected[i]];
					if (hasDescending && command.palette == (AlignmentKind2)1)
					{
						descending[i] = true;
					}
					if (vertical)
					{
						areas[i] = AreaToken.brjc(command.themeIndex, innerStart, command.themeIndex, innerEnd);
					}
					else
					{
						areas[i] = AreaToken.brjc(innerStart, command.themeIndex, innerEnd, command.themeIndex);
					}
				}
				order = ArrayViewFactory.ComputeDiffRanges(areas, (ICursor[])null, context, descending, !skipBlanks, keepGaps);
			}
			// The context is disposed before the null check, so it is released on both outcomes.
			context.Dispose();
			if (order == null)
			{
				return null;
			}
		}
		else
		{
			// Mixed value and color keys sort in successive passes. There is one item per group,
			// or per line when there are no groups, and each item starts at its own position.
			IndexedValue[] items = new IndexedValue[hasGroups ? groupOffsets.Length : (innerEnd - innerStart + 1)];
			for (int i = 0; i < items.Length; i++)
			{
				items[i] = new IndexedValue(i);
			}
			LayerState layer = new LayoutMarker(worksheet, -1, -1);
			EvalContext context = null;
			ArraySorter sorter = null;
			ColorKind currentKind = (ColorKind)0;
			bool currentDescending = false;
			for (int i = 0; i < selectedCount; i++)
			{
				CellFormat9 command = commands[selected[i]];
				ValueProvider provider = null;
				if ((int)command.colorKind == 0)
				{
					// A new value sorter is created for the first key, after a color key, or when
					// the direction changes. Consecutive value keys with the same direction keep
					// using the sorter already built. The context is created once and reused.
					if (i == 0 || (int)currentKind != 0 || (int)command.palette != (currentDescending ? 1 : 0))
					{
						currentKind = (ColorKind)0;
						currentDescending = command.palette == (AlignmentKind2)1;
						if (context == null)
						{
							context = CellFormatMerger.CreateContext(worksheet.workbook, (ContextKind)3);
						}
						sorter = new DiffTracker(items, currentDescending, context, !skipBlanks, keepGaps, command.GetNameIndex());
					}
					if (vertical)
					{
						ICursor values = new ReferenceOperand2((CellFlags)32, AreaToken.brjc(command.themeIndex, innerStart, command.themeIndex, innerEnd)).pee(context, (CellFlags)64);
						if (hasGroups)
						{
							provider = new CellWriter(new dko(values, groupOffsets, false));
						}
						else
						{
							provider = new CellWriter(values);
						}
					}
					else
					{
						ICursor values = new ReferenceOperand2((CellFlags)32, AreaToken.brjc(innerStart, command.themeIndex, innerEnd, command.themeIndex)).pee(context, (CellFlags)64);
						if (hasGroups)
						{
							provider = new CellWriter(new FilteredCursor(values, groupOffsets, false));
						}
						else
						{
							provider = new CellWriter(values);
						}
					}
				}
				else if (command.colorKind == (ColorKind)1 || command.colorKind == (ColorKind)2)
				{
					currentKind = command.colorKind;
					currentDescending = command.palette == (AlignmentKind2)1;
					// A color key always gets a new sorter, built from the color stored with the
					// key.
					sorter = new hge(items, currentDescending, command.GetDisplayColor());
					if (vertical)
					{
						// For vertical sorting the key row may have no stored row. In that case
						// CellFormatter reads style 15, and otherwise RangeFormatter reads the
						// row's data.
						int rowIndex = worksheet.aifw().LowerBound(command.themeIndex);
						if (rowIndex < 0)
						{
							provider = new CellFormatter(worksheet, command.themeIndex, currentKind == (ColorKind)2, layer, innerStart);
						}
						else
						{
							provider = new RangeFormatter(worksheet, currentKind == (ColorKind)2, layer, innerStart, worksheet.aifw().mwp(rowIndex));
						}
					}
					else
					{
						provider = new ColumnFormatter(worksheet, currentKind == (ColorKind)2, command.themeIndex, layer.omw(command.themeIndex), innerStart);
					}
				}
				// The first key sorts all items. Each later key only sorts within the groups left
				// by the earlier keys. A false result stops the remaining keys, and the provider
				// is reset on every exit.
				if (i == 0)
				{
					if (!sorter.SortAll(provider))
					{
						provider.Reset();
						break;
					}
				}
				else if (!sorter.SortGroups(provider))
				{
					provider.Reset();
					break;
				}
				provider.Reset();
			}
			if (context != null)
			{
				context.Dispose();
			}
			// The order is built only from the first item that moved. Example: items with buqa
			// values [0,1,3,2] give i=2 and order [0,1,3,2]. If no item moved, order stays null
			// and null is returned.
			for (int i = 0; i < items.Length; i++)
			{
				if (items[i].buqa != i)
				{
					order = new int[items.Length];
					for (int j = 0; j < items.Length; j++)
					{
						order[j] = ((j < i) ? j : items[j].buqa);
					}
					break;
				}
			}
			if (order == null)
			{
				return null;
			}
		}
		int[] result;
		// Group order is expanded into absolute line numbers. The two branches read groupOffsets
		// differently, chosen by the aubd (vertical) or aubc flag.
		if (hasGroups)
		{
			result = new int[outerEnd - outerStart + 1];
			int count = 0;
			// In this layout groupOffsets[g] is group g's last offset, and the group begins one
			// after the previous end. Example: innerStart 10, offsets [2,4] and order [1,0] give
			// 13,14 and then 10,11,12. Slots left over are filled with consecutive lines after
			// innerEnd.
			if (vertical ? worksheet.workbook.oru().aubd() : worksheet.workbook.oru().aubc())
			{
				for (int i = 0; i < order.Length; i++)
				{
					int group = order[i];
					int groupEnd = groupOffsets[group];
					int offset;
					if (group == 0)
					{
						offset = outerStart - innerStart;
					}
					else
					{
						offset = groupOffsets[group - 1] + 1;
					}
					if (offset < groupEnd)
					{
						while (offset < groupEnd)
						{
							result[count++] = innerStart + offset;
							offset++;
						}
					}
					result[count++] = innerStart + groupEnd;
				}
				if (count < result.Length)
				{
					int next = innerEnd + 1;
					for (int j = result.Length - count - 1; j > -1; j--)
					{
						result[count + j] = next + j;
					}
				}
			}
			else
			{
				// In this layout groupOffsets[g] is group g's first offset. Lines between
				// outerStart and innerStart stay at the front. Example: outerStart 8, innerStart
				// 10, outerEnd 16, offsets [0,3,5] and order [2,0,1] give
				// [8,9,15,16,10,11,12,13,14].
				if (innerStart > outerStart)
				{
					for (int j = outerStart; j < innerStart; j++)
					{
						result[count++] = j;
					}
				}
				for (int i = 0; i < order.Length; i++)
				{
					int group = order[i];
					int offset = groupOffsets[group];
					int groupEnd;
					if (group == groupOffsets.Length - 1)
					{
						groupEnd = outerEnd - innerStart;
					}
					else
					{
						groupEnd = groupOffsets[group + 1] - 1;
					}
					result[count++] = innerStart + offset;
					if (offset < groupEnd)
					{
						offset++;
						for (; offset <= groupEnd; offset++)
						{
							result[count++] = innerStart + offset;
						}
					}
				}
			}
			order = result;
		}
		else
		{
			// Without groups the order is zero-based, so innerStart is added to make it absolute.
			// result and order are the same array.
			result = order;
			if (innerStart > 0)
			{
				for (int i = 0; i < order.Length; i++)
				{
					order[i] += innerStart;
				}
			}
		}
		// Shapes anchored inside the range are taken out of the workbook list and held here, keyed
		// the same way MoveCell looks them up. The backward loop keeps removal by index from
		// skipping entries.
		System.Collections.Hashtable shapes = null;
		for (int i = worksheet.workbook.ord().Count - 1; i >= 0; i--)
		{
			DiagramShape shape = worksheet.workbook.ord()[i];
			if (range.bhma(shape.Width()) && range.bhmd(shape.Height()))
			{
				if (shapes == null)
				{
					shapes = new System.Collections.Hashtable();
				}
				shapes.Add(CellEditor.tom(0, shape.Width(), shape.Height()), shape);
				worksheet.workbook.ord().afpm(i);
			}
		}
		worksheet.aigd(range.bhlw, range.bhlx, false);
		worksheet.aigj();
		worksheet.aify().bigf.lza();
		// Columns are moved cycle by cycle. The source column's cells are detached, placed in the
		// target column (which detaches that column's cells), and the chain continues to the
		// position whose source was the column just overwritten. Example: order [2,0,1] from
		// outerStart 0 moves 2 to 0, 0 to 1 and 1 to 2.
		if (vertical)
		{
			// A copy of the order is returned, because the loop overwrites `order` with -1 as
			// positions are filled.
			result = new int[order.Length];
			System.Array.Copy(order, 0, result, 0, result.Length);
			for (int i = 0; i < order.Length; i++)
			{
				int source = order[i];
				// Positions already filled, or already in place, are skipped.
				if (source == -1 || source == outerStart + i)
				{
					order[i] = -1;
					continue;
				}
				System.Collections.ArrayList pending = new System.Collections.ArrayList();
				int column = outerStart + i;
				int position = i;
				DetachCells(range.bhlw, range.bhlx, source, pending);
				while (position != -1)
				{
					pending = MovePending(column, pending, range.bhlw, range.bhlx, shapes);
					order[position] = -1;
					position = FindIndex(order, column);
					column = outerStart + position;
				}
			}
			RestoreShapes(shapes);
			return result;
		}
		// Rows are moved through a saved copy. Every row in the outer span is copied into
		// savedRows and cleared, then written back in the new order. Merged regions are
		// snapshotted first, retargeted by MoveRow, and written back at the end.
		int targetRow = outerStart;
		RegionCollection regions = worksheet.workbook.oqj();
		CellRange6[] mergedRanges = new CellRange6[regions.Count];
		for (int i = 0; i < mergedRanges.Length; i++)
		{
			mergedRanges[i] = CellRange6.bhmg(regions[i].ahfx());
		}
		int columnCount = range.bhmh();
		RowCollection2 savedRows = new RowCollection2(worksheet, worksheet.aifk(order.Length, 10, columnCount, 5));
		for (int i = 0; i < order.Length; i++)
		{
			Row row = worksheet.aify().GetCellWithOptions(outerStart + i, true, false, false);
			if (row != null)
			{
				Row copy = savedRows.GetCellAt(outerStart + i, Math.Min(row.GetCellCount(), columnCount));
				copy.CopyCellFrom(row);
				copy.Data.CopyRange(-1, row.Data, range.bhly, range.bhlz, 3);
				row.Cells.zeb();
			}
		}
		if (hasGroups)
		{
			for (int i = 0; i < order.Length; i++)
			{
				// With groups, copyRowInfo is true, so the byte value and lock state of each row
				// also move. Even empty rows are written in that case.
				MoveRow(savedRows, order[i], targetRow, range.bhly, range.bhlz, true, mergedRanges, shapes);
				targetRow++;
			}
		}
		else
		{
			for (int i = 0; i < order.Length; i++)
			{
				MoveRow(savedRows, order[i], targetRow, range.bhly, range.bhlz, false, mergedRanges, shapes);
				targetRow++;
			}
		}
		// Every region is written back. Regions that MoveRow did not retarget keep their snapshot.
		for (int i = 0; i < mergedRanges.Length; i++)
		{
			regions[i].ahft(mergedRanges[i]);
		}
		RestoreShapes(shapes);
		return result;
	}

	/// <summary>
	/// Decides whether outline levels on the columns should group the lines being reordered. aarf()
	/// is compared with column numbers and aarj() with levels. Without grouping it returns null,
	/// with all four bounds spanning start to the last column. Otherwise it returns offsets from
	/// `first`, one per group, and may widen the outer bounds to take in whole groups.
	/// </summary>
	private int[] ComputeColumnBounds(int[] bounds)
	{
		int start = (frozen ? (range.bhly + 1) : range.bhly);
		// A single column leaves nothing to reorder, so all bounds collapse to it.
		if (start == range.bhlz)
		{
			bounds[0] = start;
			bounds[1] = start;
			bounds[2] = start;
			bounds[3] = start;
			return null;
		}
		ColumnInfo2 entry;
		ColumnInfoCollection columns = worksheet.aihl();
		int index = columns.FindColumnIndex(start);
		bool grouped = false;
		int level;
		// A negative search result means no entry exists at start, and -index-1 is where one would
		// be inserted. Grouping then applies only if the next column begins a level above 0.
		if (index < 0)
		{
			level = 0;
			index = -index - 1;
			if (index < columns.Count)
			{
				entry = columns.GetEntryAt(index);
				if (entry.aarf() == start + 1 && entry.aarj() > 0)
				{
					grouped = true;
				}
			}
		}
		else
		{
			level = columns.GetEntryAt(index).aarj();
			if (level > 0)
			{
				grouped = true;
			}
			else if (index + 1 < columns.Count)
			{
				entry = columns.GetEntryAt(index + 1);
				if (entry.aarf() == start + 1 && entry.aarj() > 0)
				{
					grouped = true;
				}
			}
		}
		if (!grouped)
		{
			bounds[0] = start;
			bounds[1] = range.bhlz;
			bounds[2] = start;
			bounds[3] = range.bhlz;
			return null;
		}
		// From here `grouped` means that the first column itself is at a level above 0.
		grouped = level > 0;
		int last = columns.BinarySearchIndex(range.bhlz, index, columns.Count - 1);
		if (last < 0)
		{
			last = -last - 2;
			level = 0;
		}
		// If the entries do not cover the span contiguously, level drops to 0. Otherwise, a lower
		// level anywhere in the span lowers the base level. If every column shares one level, the
		// columns are not treated as groups.
		if (level > 0)
		{
			if (last - index < range.bhlz - start)
			{
				level = 0;
			}
			else
			{
				grouped = false;
				bool uniform = true;
				for (int i = index + 1; i <= last; i++)
				{
					int columnLevel = columns.GetEntryAt(i).aarj();
					if (columnLevel < level)
					{
						grouped = true;
						uniform = false;
						level = columnLevel;
						if (level != 0)
						{
							continue;
						}
						break;
					}
					if (uniform && columnLevel > level)
					{
						uniform = false;
					}
				}
				if (uniform)
				{
					bounds[0] = start;
					bounds[1] = range.bhlz;
					bounds[2] = start;
					bounds[3] = range.bhlz;
					return null;
				}
			}
		}
		IntList order = null;
		int first = start;
		int current = start;
		// When the flag is set and the first column is grouped, start moves back over the
		// contiguous preceding columns that sit deeper than the base level. The first entry is
		// then consumed.
		if (grouped && worksheet.workbook.oru().aubd())
		{
			if (index > 0)
			{
				current--;
				for (int i = index - 1; i > -1; i--)
				{
					entry = columns.GetEntryAt(i);
					if (entry.aarf() < current || entry.aarj() <= level)
					{
						break;
					}
					current--;
				}
				start = current + 1;
				current = first;
			}
			current++;
			index++;
		}
		grouped = true;
		// Columns that have no entry each become a group of their own. An entry at or below the
		// base level begins a new group. Deeper entries join the current group.
		for (; index <= last; index++)
		{
			entry = columns.GetEntryAt(index);
			if (entry.aarf() > current)
			{
				if (grouped)
				{
					grouped = false;
					first = current;
					order = new IntList(range.bhlz - first + 1);
				}
				while (current < entry.aarf())
				{
					order.Add(current - first);
					current++;
				}
			}
			if (entry.aarj() <= level)
			{
				if (grouped)
				{
					grouped = false;
					first = current;
					order = new IntList(range.bhlz - first + 1);
					order.Add(0);
				}
				else
				{
					order.Add(current - first);
				}
			}
			current++;
		}
		// Columns after the last entry each form a group of one.
		if (current <= range.bhlz)
		{
			if (grouped)
			{
				first = current;
				order = new IntList(range.bhlz - first + 1);
			}
			while (current <= range.bhlz)
			{
				order.Add(current - first);
				current++;
			}
		}
		else if (!worksheet.workbook.oru().aubd() && order[order.GetCount() - 1] + first != range.bhlz)
		{
			last++;
			for (; last < columns.Count; last++)
			{
				entry = columns.GetEntryAt(last);
				if (entry.aarf() > current || entry.aarj() <= level)
				{
					break;
				}
				current++;
			}
		}
		bounds[0] = start;
		bounds[1] = current - 1;
		bounds[2] = first;
		bounds[3] = order[order.GetCount() - 1] + first;
		return order.ToArray(false);
	}

	/// <summary>
	/// The row version of ComputeColumnBounds, with the same results and bounds layout. It walks
	/// the row matrix through LowerBound, FindBound and cursors, and reads each row's level with
	/// BorderInfo.ReadWeightCode.
	/// </summary>
	private int[] ComputeRowBounds(int[] bounds)
	{
		int start = (frozen ? (range.bhlw + 1) : range.bhlw);
		if (start == range.bhlx)
		{
			bounds[0] = start;
			bounds[1] = start;
			bounds[2] = start;
			bounds[3] = start;
			return null;
		}
		IMatrixSource rows = worksheet.aifw();
		int position = rows.LowerBound(start);
		int entry;
		int level;
		bool grouped = false;
		if (position < 0)
		{
			level = 0;
			position = -position - 1;
			if (rows.FindBound(rows.FindBound(position, true), false) == position && rows.IndexOf(position) == start + 1 && BorderInfo.ReadWeightCode(rows.nle(position, 0)) > 0)
			{
				grouped = true;
			}
		}
		else
		{
			level = BorderInfo.ReadWeightCode(rows.nle(position, 0));
			if (level > 0)
			{
				grouped = true;
			}
			else
			{
				level = rows.FindBound(position, false);
				if (level > -1 && rows.IndexOf(level) == start + 1 && BorderInfo.ReadWeightCode(rows.nle(level, 0)) > 0)
				{
					grouped = true;
					level = 0;
				}
			}
		}
		if (!grouped)
		{
			bounds[0] = start;
			bounds[1] = range.bhlx;
			bounds[2] = start;
			bounds[3] = range.bhlx;
			return null;
		}
		grouped = level > 0;
		int last = rows.SearchRangeFrom(range.bhlx, position, -1);
		if (last < 0)
		{
			last = rows.FindBound(-last - 1, true);
			level = 0;
		}
		// This cursor covers the row records from position to last. It is read both by the
		// uniformity scan and by the grouping loop.
		Cursor cursor = rows.FindRangeBounded(position, last, false);
		if (level > 0)
		{
			if (rows.IndexBetween(position, last) < range.bhlx - start)
			{
				level = 0;
			}
			else
			{
				grouped = false;
				bool uniform = true;
				cursor.ackx();
				while (true)
				{
					entry = cursor.ackx();
					if (entry < 0)
					{
						break;
					}
					int rowLevel = BorderInfo.ReadWeightCode(rows.nle(entry, 0));
					if (rowLevel < level)
					{
						grouped = true;
						uniform = false;
						level = rowLevel;
						if (level != 0)
						{
							continue;
						}
						break;
					}
					if (uniform && rowLevel > level)
					{
						uniform = false;
					}
				}
				if (uniform)
				{
					bounds[0] = start;
					bounds[1] = range.bhlx;
					bounds[2] = start;
					bounds[3] = range.bhlx;
					return null;
				}
				// The uniformity scan has already read the cursor, so acky is called on it before
				// the grouping loop below reads it again.
				cursor.acky();
			}
		}
		IntList order = null;
		int current;
		// When the flag is set, rows above start that are deeper than the base level are pulled
		// into the outer span by walking backward. The first cursor entry is consumed, as in the
		// column version.
		if (grouped && worksheet.workbook.oru().aubc())
		{
			if (start > 0)
			{
				entry = rows.FindBound(position, true);
				if (entry > -1)
				{
					Cursor backward = rows.FindRangeBounded(-1, entry, true);
					current = start - 1;
					while (true)
					{
						entry = backward.ackx();
						if (entry < 0 || rows.IndexOf(entry) < current || BorderInfo.ReadWeightCode(rows.nle(entry, 0)) <= level)
						{
							break;
						}
						current--;
					}
					position = start;
					start = current + 1;
					current = position + 1;
				}
				else
				{
					current = start + 1;
				}
			}
			else
			{
				current = 1;
			}
			cursor.ackx();
		}
		else
		{
			current = start;
		}
		grouped = true;
		while (true)
		{
			entry = cursor.ackx();
			if (entry < 0)
			{
				break;
			}
			int rowIndex = rows.IndexOf(entry);
			if (rowIndex > current)
			{
				if (grouped)
				{
					grouped = false;
					position = current;
					order = new IntList(range.bhlx - position + 1);
				}
				while (current < rowIndex)
				{
					order.Add(current - position);
					current++;
				}
			}
			current++;
			if (BorderInfo.ReadWeightCode(rows.nle(entry, 0)) <= level)
			{
				if (grouped)
				{
					grouped = false;
					position = rowIndex;
					order = new IntList(range.bhlx - position + 1);
					order.Add(0);
				}
				else
				{
					order.Add(rowIndex - position);
				}
			}
		}
		if (current <= range.bhlx)
		{
			if (grouped)
			{
				position = current;
				order = new IntList(range.bhlx - position + 1);
			}
			while (current <= range.bhlx)
			{
				order.Add(current - position);
				current++;
			}
		}
		else if (!worksheet.workbook.oru().aubc() && order[order.GetCount() - 1] + position != range.bhlx)
		{
			cursor = rows.FindRangeBounded(rows.FindBound(last, false), -1, false);
			while (true)
			{
				entry = cursor.ackx();
				if (entry < 0 || rows.IndexOf(entry) > current || BorderInfo.ReadWeightCode(rows.nle(entry, 0)) <= level)
				{
					break;
				}
				current++;
			}
		}
		bounds[0] = start;
		bounds[1] = current - 1;
		bounds[2] = position;
		bounds[3] = order[order.GetCount() - 1] + position;
		return order.ToArray(false);
	}

	/// <summary>
	/// Font mode returns the font color, or Color.Empty when the style has no font. Fill mode
	/// returns a color only when bmis equals 1, and Color.Empty otherwise.
	/// </summary>
	internal static System.Drawing.Color GetCellColor(Worksheet2 sheet, int styleIndex, bool fontColor)
	{
		CellFormat7 style = sheet.aihd().bcxe().afmd(styleIndex);
		if (fontColor)
		{
			FontSpec font = style.bmko();
			if (font != null)
			{
				return font.tjj();
			}
			return System.Drawing.Color.Empty;
		}
		if (style.bmis != (BorderStyle4)1)
		{
			return System.Drawing.Color.Empty;
		}
		return style.bmka();
	}

	/// <summary>
	/// Writes one saved row into targetRow between the two columns. One-row merged regions inside
	/// those columns, on the row that source.GetCount() gives, are retargeted in mergedRanges. A
	/// row with no style and no cells is skipped unless copyRowInfo is set.
	/// </summary>
	private void MoveRow(RowCollection2 savedRows, int sourceRow, int targetRow, int firstColumn, int lastColumn, bool copyRowInfo, CellRange6[] mergedRanges, System.Collections.Hashtable shapes)
	{
		Row source = savedRows.GetCellWithOptions(sourceRow, true, false, false);
		if (source == null)
		{
			return;
		}
		RegionCollection regions = worksheet.workbook.oqj();
		for (int i = 0; i < regions.Count; i++)
		{
			CellRange6 region = CellRange6.bhmg(regions[i].ahfx());
			if (region.bhlx == region.bhlw && region.bhlw == source.GetCount() && region.bhly >= firstColumn && region.bhlz <= lastColumn)
			{
				region.bhlx = targetRow;
				region.bhlw = targetRow;
				mergedRanges[i] = region;
			}
		}
		if (!copyRowInfo && !source.HasValue() && source.GetCellCount() == 0)
		{
			return;
		}
		Row target = worksheet.aify().GetCellWithOptions(targetRow, false, true, false);
		if (copyRowInfo)
		{
			target.SetByteValue(source.GetByteValue());
			target.SetLocked(source.IsLocked());
		}
		FlagSet4 styleMask = new FlagSet4(872415168);
		// A row with its own style gives that style to the empty cells. When bmkc is set, a merged
		// style is built from the first empty cell and reused for the rest of the row.
		if (source.HasValue())
		{
			CellFormat7 rowStyle = source.GetStyle();
			bool mergeStyle = rowStyle.bmkc();
			int mergedIndex = -1;
			for (int column = firstColumn; column <= lastColumn; column++)
			{
				CellEditor sourceCell = source.RequireCell(column);
				if (sourceCell != null)
				{
					CellEditor targetCell = target.PeekCell(column);
					// `previous` is the saved cell that first stood at the target position. Its
					// stored format is handed to MoveCell, or -1 when there is none.
					CellEditor previous = savedRows.GetCellAnchor(target.GetCount(), column, true, false, false);
					MoveCell(sourceCell, targetCell, (previous != null) ? previous.GetStoredFormat() : (-1), shapes);
				}
				else if (target.GetLastIndex() != source.GetLastIndex())
				{
					CellEditor targetCell = target.PeekCell(column);
					if (mergeStyle)
					{
						if (mergedIndex < 0)
						{
							CellFormat7 style = targetCell.GetStyleCopy();
							ChartFactory.vah(rowStyle, style, styleMask);
							mergedIndex = worksheet.workbook.workbook.bcxe().afmd(style);
						}
						targetCell.SetStyleIndex(mergedIndex);
					}
					else
					{
						targetCell.SetStyleIndex(source.GetLastIndex());
					}
				}
			}
			return;
		}
		for (int column = firstColumn; column <= lastColumn; column++)
		{
			CellEditor sourceCell = source.RequireCell(column);
			if (sourceCell != null)
			{
				CellEditor targetCell = target.PeekCell(column);
				CellEditor previous = savedRows.GetCellAnchor(target.GetCount(), column, true, false, false);
				MoveCell(sourceCell, targetCell, (previous != null) ? previous.GetStoredFormat() : (-1), shapes);
				continue;
			}
			// Without a row style, target cells that have no source cell are emptied, so values
			// left over from earlier moves do not remain.
			CellEditor existing = target.RequireCell(column);
			if (existing != null)
			{
				existing.SetValue((object)null);
			}
		}
	}

	/// <summary>
	/// A linear search that returns the first match, or -1.
	/// </summary>
	private int FindIndex(int[] values, int value)
	{
		for (int i = 0; i < values.Length; i++)
		{
			if (values[i] == value)
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Copies one cell to a new place. A shape anchored at the source cell moves with it: the
	/// shape's Width() and Height() take the target cell's row and column, and the drawing offsets
	/// are shifted and clamped at 0. The shape is then returned to the workbook list, so
	/// RestoreShapes skips it.
	/// </summary>
	private void MoveCell(CellEditor source, CellEditor target, int previousFormat, System.Collections.Hashtable shapes)
	{
		int rowOffset = target.GetRow() - source.GetRow();
		int columnOffset = target.GetColumn() - source.GetColumn();
		if (shapes != null)
		{
			long key = CellEditor.tom(0, source.GetRow(), source.GetColumn());
			DiagramShape shape = (DiagramShape)shapes[key];
			if (shape != null)
			{
				shape.Width(target.GetRow());
				shape.Height(target.GetColumn());
				SpreadsheetRange drawing = shape.Drawing();
				Anchor anchor = drawing.GetRawAnchor();
				// The anchor is switched to 1 while the position is changed, then set back to its
				// original value.
				drawing.ApplyAnchor((Anchor)1);
				int left = drawing.GetLeft() + rowOffset;
				int top = drawing.GetTop() + columnOffset;
				left = ((left >= 0) ? left : 0);
				top = ((top >= 0) ? top : 0);
				drawing.SetLeft(left);
				drawing.SetTop(top);
				drawing.ApplyAnchor(anchor);
				source.Context.workbook.ord().afpl(shape);
				shapes.Remove(key);
			}
		}
		CellFormat7 mergedStyle = null;
		bool hasMergedStyle = false;
		// A previousFormat of -2, which MovePending passes, skips style merging. -1 means there is
		// no previous cell. Formats above 15 take part in the merge.
		if (previousFormat > -2)
		{
			int sourceFormat = source.GetStoredFormat();
			if (sourceFormat > 15)
			{
				hasMergedStyle = true;
				CellFormat7 sourceStyle = worksheet.workbook.workbook.bcxe().afmd(sourceFormat);
				mergedStyle = worksheet.workbook.oph().CreateChart();
				if (sourceStyle.bmkc())
				{
					ChartFactory.vah(sourceStyle, mergedStyle, new FlagSet4(872415168));
				}
				else
				{
					mergedStyle.bmjm(sourceStyle, (CopyContext)null);
				}
			}
			if (previousFormat > 15)
			{
				CellFormat7 previousStyle = worksheet.workbook.workbook.bcxe().afmd(previousFormat);
				if (previousStyle.bmkc())
				{
					if (!hasMergedStyle)
					{
						mergedStyle = worksheet.workbook.oph().CreateChart();
						hasMergedStyle = true;
					}
					ChartFactory.vah(previousStyle, mergedStyle, new FlagSet4(134217791));
				}
			}
		}
		int savedStyle = -1;
		if (hasMergedStyle)
		{
			// The merged style is assigned to the source cell only for the duration of
			// ApplyCellData, then restored, so the saved copy keeps its own style.
			savedStyle = source.Cell.aktr;
			source.Cell.aktr = worksheet.workbook.workbook.bcxe().afmd(mergedStyle);
		}
		target.ApplyCellData(source.Cell, 6, false);
		if (hasMergedStyle)
		{
			source.Cell.aktr = savedStyle;
		}
		if (!source.HasFormula())
		{
			return;
		}
		FormulaCell2 formula = source.GetFormula();
		formula.auqm = target.GetRow();
		formula.auqn = target.Cell.aktq;
		// A formula moved by zero rows and zero columns keeps its tokens unchanged.
		if (rowOffset == 0 && columnOffset == 0)
		{
			return;
		}
		// A shared formula has both the cell tokens and the shared tokens shifted, and its area
		// shifted along the axis that moved.
		if (source.IsSharedFormula())
		{
			byte[] data = target.GetFormulaBytes();
			PayloadRouter.WriteRecordRef(worksheet.workbook, true, 0, rowOffset, 0, 0, 0, columnOffset, 0, 0, -1, -1, data);
			FormulaCell4 shared = (FormulaCell4)(object)target.GetFormula();
			PayloadRouter.WriteRecordRef(worksheet.workbook, true, 0, rowOffset, 0, 0, 0, columnOffset, 0, 0, -1, -1, shared.GetTokens());
			bool changed = false;
			CellRange6 area = default(CellRange6);
			if (rowOffset != 0)
			{
				area = RangeOps.ShiftHorizontal(shared.bnmh(), 0, target.GetRow() - source.GetRow(), ref changed);
			}
			else
			{
				area = RangeOps.ShiftVertical(shared.bnmh(), 0, columnOffset, ref changed);
			}
			shared.bnmh(area);
		}
		else
		{
			byte[] tokens = target.GetFormulaBytes();
			PayloadRouter.WriteRecordRef(worksheet.workbook, true, 0, rowOffset, 0, 0, 0, columnOffset, 0, 0, -1, -1, tokens);
		}
	}

	/// <summary>
	/// Adds back the shapes that no moved cell claimed, so shapes taken out of the list are not
	/// lost.
	/// </summary>
	private void RestoreShapes(System.Collections.Hashtable shapes)
	{
		if (shapes == null)
		{
			return;
		}
		foreach (DiagramShape shape in shapes.Values)
		{
			worksheet.workbook.ord().afpl(shape);
		}
	}

	/// <summary>
	/// Returns -1 when there are no keys.
	/// </summary>
	private int LastCommandIndex()
	{
		return commands.Count - 1;
	}

	/// <summary>
	/// Removes the cell at `column` from each row record between firstRow and lastRow and adds it
	/// to `pending`. Extract may return the shared buffer, so that case is copied into a new
	/// CellValue2, which keeps later extractions from overwriting earlier ones.
	/// </summary>
	private void DetachCells(int firstRow, int lastRow, int column, System.Collections.ArrayList pending)
	{
		CellValue2 buffer = new CellValue2();
		Cursor cursor = worksheet.aifw().ResolveRange(firstRow, lastRow, false);
		while (true)
		{
			int rowIndex = cursor.ackx();
			if (rowIndex < 0)
			{
				break;
			}
			ValueBuffer rowData = worksheet.aifw().mwp(rowIndex);
			int position = rowData.LowerBound(column);
			if (position <= -1)
			{
				continue;
			}
			CellValue2 value = rowData.Extract(position, buffer, 7);
			if ((object)value == (object)buffer)
			{
				value = new CellValue2(buffer);
			}
			pending.Add(new PendingMove(rowData.Capacity(), rowIndex, value));
			rowData.SetCursorRange(position, 1);
		}
	}

	/// <summary>
	/// Detaches the target column first, so its cells survive as the next pending list. The
	/// incoming cells are then rebuilt in the column through MoveCell with -2, which skips style
	/// merging. Each row record index is looked up again through FindRange from the values saved at
	/// detach time.
	/// </summary>
	private System.Collections.ArrayList MovePending(int column, System.Collections.ArrayList pending, int firstRow, int lastRow, System.Collections.Hashtable shapes)
	{
		System.Collections.ArrayList next = new System.Collections.ArrayList();
		this.DetachCells(firstRow, lastRow, column, next);
		foreach (PendingMove item in pending)
		{
			item.ColumnIndex = worksheet.aifw().FindRange(item.SheetIndex, item.ColumnIndex);
			Row row = new Row(worksheet, worksheet.aify(), worksheet.aifw().mwp(item.ColumnIndex), false);
			CellEditor source = new CellEditor(row, -1, item.Value, false);
			CellEditor target = row.CreateCell(worksheet.aify(), column, -1, false, true);
			this.MoveCell(source, target, -2, shapes);
		}
		return next;
	}

	/// <summary>
	/// Copies the range, flags and keys, building new key objects owned by this instance. The
	/// target, worksheet, vertical, frozen, skipBlanks and keepGaps fields are not copied.
	/// </summary>
	internal void CopyFrom(SheetRangeFormatter source, CopyContext context)
	{
		range = CellRange6.bhmg(source.range);
		hasRange = source.hasRange;
		viewState = source.viewState;
		flags = source.flags;
		isActive = source.isActive;
		if (source.commands != null)
		{
			commands = new HyeCollection();
			foreach (CellFormat9 command in source.commands)
			{
				CellFormat9 copy = new CellFormat9(this);
				copy.CopyFrom(command, context);
				commands.Add(copy);
			}
		}
	}

	/// <summary>
	/// SheetIndex holds rowData.Capacity() and ColumnIndex holds the row record index captured by
	/// DetachCells.
	/// </summary>
	private sealed class PendingMove
	{
		internal int SheetIndex;

		internal int ColumnIndex;

		internal CellValue2 Value;

		internal PendingMove(int sheetIndex, int columnIndex, CellValue2 value)
		{
			SheetIndex = sheetIndex;
			ColumnIndex = columnIndex;
			Value = value;
		}
	}

	/// <summary>
	/// A color provider for a key column. The color comes from the style index passed in, and the
	/// column's own style index is stored as well.
	/// </summary>
	private sealed class ColumnFormatter : FormatterBase
	{
		[TrackedAttribute]
		private readonly Worksheet2 sheet;

		private readonly int column;

		private readonly int startOffset;

		private readonly int columnStyle;

		internal ColumnFormatter(Worksheet2 sheet, bool fontColor, int column, int styleIndex, int startOffset)
			: base(sheet, fontColor, SheetRangeFormatter.GetCellColor(sheet, styleIndex, fontColor))
		{
			this.sheet = sheet;
			this.column = column;
			this.startOffset = startOffset;
			columnStyle = sheet.aiet.omw(column);
		}
	}

	/// <summary>
	/// A color provider used when a key row has no stored row. Its color comes from style 15.
	/// </summary>
	private sealed class CellFormatter : FormatterBase
	{
		[TrackedAttribute]
		protected int index;

		protected readonly LayerState cellStyles;

		protected readonly int startOffset;

		internal CellFormatter(Worksheet2 sheet, int row, bool fontColor, LayerState cellStyles, int startOffset)
			: base(sheet, fontColor, SheetRangeFormatter.GetCellColor(sheet, 15, fontColor))
		{
			this.cellStyles = cellStyles;
			this.startOffset = startOffset;
		}
	}

	/// <summary>
	/// A color provider for a key row that has a row record. The color comes from the style
	/// returned by Row.GetLastColumn, and the row data is handed to rangeContext.
	/// </summary>
	private sealed class RangeFormatter : FormatterBase
	{
		[TrackedAttribute]
		private readonly LayerState cellStyles;

		private readonly int startOffset;

		[TrackedAttribute]
		private readonly ValueBuffer rowData;

		internal RangeFormatter(Worksheet2 sheet, bool fontColor, LayerState cellStyles, int startOffset, ValueBuffer rowData)
			: base(sheet, fontColor, SheetRangeFormatter.GetCellColor(sheet, Row.GetLastColumn(rowData), fontColor))
		{
			this.cellStyles = cellStyles;
			this.startOffset = startOffset;
			this.rowData = rowData;
			rangeContext.aaqd(rowData);
		}
	}

	/// <summary>
	/// Holds the property mask chosen by fontColor, the color to compare against, and a
	/// RangeContext for the sheet.
	/// </summary>
	private abstract class FormatterBase : ValueProvider
	{
		[TrackedAttribute]
		protected readonly BorderFlags3 mask;

		protected readonly System.Drawing.Color color;

		protected readonly RangeContext rangeContext;

		protected abstract void ApplyIndex(int index);

		internal FormatterBase(Worksheet2 sheet, bool fontColor, System.Drawing.Color color)
		{
			mask = (BorderFlags3)(fontColor ? 31 : 29360128);
			this.color = color;
			rangeContext = new RangeContext(sheet);
		}
	}

	/// <summary>
	/// Supplies values from a cursor for value-mode keys.
	/// </summary>
	private sealed class CellWriter : ValueProvider
	{
		[TrackedAttribute]
		private readonly ICursor values;

		internal CellWriter(ICursor values)
		{
			this.values = values;
		}
	}

	/// <summary>
	/// Pairs a Cell2 with a value cursor.
	/// </summary>
	private sealed class ObjectWriter : ValueProvider
	{
		[TrackedAttribute]
		private readonly Cell2 cell;

		[TrackedAttribute]
		private readonly ICursor values;

		internal ObjectWriter(Cell2 cell, ICursor values)
		{
			this.cell = cell;
			this.values = values;
		}
	}
}
