/*
 * Extends a source range of cells into an adjacent target range in one of three ways: by plain
 * copying, by copying formats, or by continuing series found in the source values. Fill splits a
 * multi-line source into single rows or columns and runs one planner per line. Run builds one step
 * per source cell and pairs or groups the steps into increments. It then walks the target cell by
 * cell with NextCell or PreviousCell, which share a position cursor that fixes the direction. Area
 * settings are copied last, on the series paths only.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class FillPlanner
{
	private CellRange4 source;
	private CellRange4 target;
	private AutoFillKind fillKind;
	/// <summary>
	/// True when source and target share their first row and height, so the fill runs along a row;
	/// otherwise it runs down a column.
	/// </summary>
	private bool isHorizontal;
	/// <summary>
	/// Cursor along the fill axis that starts one outside the target, so the first NextCell or
	/// PreviousCell lands on the first cell to write; for a reverse fill into three cells it starts
	/// at 3 and yields 2, 1, 0.
	/// </summary>
	private int position;
	/// <summary>
	/// True when the target lies above or left of the source, so the target is written from its
	/// last cell backward, beginning next to the source.
	/// </summary>
	private bool isReverse;
	internal FillPlanner(CellRange4 sourceRange, CellRange4 targetRange, AutoFillKind kind)
	{
		source = sourceRange;
		target = targetRange;
		fillKind = kind;
		isHorizontal = sourceRange.Height() == targetRange.Height() && sourceRange.FirstRow() == targetRange.FirstRow();
		position = -1;
		if (isHorizontal)
		{
			isReverse = sourceRange.FirstColumn() > targetRange.FirstColumn();
			if (isReverse)
			{
				position = targetRange.Width();
			}
		}
		else
		{
			isReverse = sourceRange.FirstRow() > targetRange.FirstRow();
			if (isReverse)
			{
				position = targetRange.Height();
			}
		}
	}

	internal static void Fill(CellRange4 sourceRange, CellRange4 targetRange, AutoFillKind kind)
	{
		// Equal first columns mean a vertical fill; a source two columns wide then gets one
		// planner per column, each paired with the matching column of the target.
		if (sourceRange.FirstColumn() == targetRange.FirstColumn())
		{
			int columnCount = sourceRange.Width();
			if (sourceRange.Width() > 1)
			{
				int column = 0;
				while (column < columnCount)
				{
					CellRange4 sourceColumn = sourceRange.Sheet.GetRange(sourceRange.FirstColumn() + column, sourceRange.FirstRow(), 1, sourceRange.Height());
					CellRange4 targetColumn = targetRange.Sheet.GetRange(targetRange.FirstColumn() + column, targetRange.FirstRow(), 1, targetRange.Height());
					FillPlanner columnPlanner = new FillPlanner(sourceColumn, targetColumn, kind);
					columnPlanner.Run();
					column++;
				}
			}
			else
			{
				FillPlanner planner = new FillPlanner(sourceRange, targetRange, kind);
				planner.Run();
			}
			return;
		}
		// Any other placement is treated as a horizontal fill and split into one planner per row.
		int rowCount = sourceRange.Height();
		if (rowCount > 1)
		{
			int row = 0;
			while (row < rowCount)
			{
				CellRange4 sourceRow = sourceRange.Sheet.GetRange(sourceRange.FirstColumn(), sourceRange.FirstRow() + row, sourceRange.Width(), 1);
				CellRange4 targetRow = targetRange.Sheet.GetRange(targetRange.FirstColumn(), targetRange.FirstRow() + row, targetRange.Width(), 1);
				FillPlanner rowPlanner = new FillPlanner(sourceRow, targetRow, kind);
				rowPlanner.Run();
				row++;
			}
		}
		else
		{
			FillPlanner planner = new FillPlanner(sourceRange, targetRange, kind);
			planner.Run();
		}
	}

	private void CopyAll()
	{
		CopyCells();
		CopySettings();
	}

	private void CopyCells()
	{
		CellEditor[] cells = new CellEditor[source.Width() * source.Height()];
		int count = ((!isHorizontal) ? source.Height() : source.Width());
		for (int i = 0; i < count; i++)
		{
			cells[i] = ((!isHorizontal) ? source.GetCell(0, i) : source.GetCell(i, 0));
		}
		int targetCount = ((!isHorizontal) ? target.Height() : target.Width());
		int index = 0;
		for (int j = 0; j < targetCount; j++)
		{
			CellEditor cell = cells[index % count];
			// A null source cell leaves the target cell as it was.
			if (cell != null)
			{
				CellEditor targetCell = ((!isHorizontal) ? target[0, j] : target[j, 0]);
				targetCell.CopyFrom(cell);
			}
		}
	}

	/// <summary>
	/// Copies area-level settings from the source workbook into the target workbook, mapped from
	/// the source bounds onto the target bounds.
	/// </summary>
	private void CopySettings()
	{
		CopyContext context = new CopyContext();
		context.IsAutoFill = true;
		target.Sheet.Workbook.GetAreaSettings().CopyArea(source.Sheet.Workbook.GetAreaSettings(), source.Bounds, target.Bounds, context, false);
	}

	private void Run()
	{
		// Copy and Formats bypass series detection and also skip CopySettings.
		if (fillKind == AutoFillKind.Copy)
		{
			target.Fill(source);
			return;
		}
		if (fillKind == AutoFillKind.Formats)
		{
			ViewState2 options = new ViewState2();
			options.SetStatus(CopyOptions2.All);
			target.CopyToWithOptions(source, options);
			return;
		}
		System.Collections.Generic.List<StepCounter> list = BuildSteps();
		// A source with no cells gives no steps, so the target is simply filled from it.
		if (list.Count == 0)
		{
			target.Fill(source);
			return;
		}
		if (list.Count == 1)
		{
			StepCounter single = list[0];
			// A lone text or number cell always continues as a series; other kinds are copied
			// under Default and continued only under Series or Values.
			if (single.kind == SpanKind.Text || single.kind == SpanKind.Number)
			{
				single.ComputeIncrement();
				FillSeries(single);
			}
			else if (fillKind == AutoFillKind.Default)
			{
				CopyCells();
			}
			else if (fillKind == AutoFillKind.Series || fillKind == AutoFillKind.Values)
			{
				single.ComputeIncrement();
				FillSeries(single);
			}
		}
		else if (list.Count == 2)
		{
			StepCounter first = list[0];
			StepCounter second = list[1];
			if (first.kind == second.kind)
			{
				// Two numbers or dates set the increment by their difference, so 1 and 3 give 2; a
				// forward fill continues from the second cell, a reverse fill from the first.
				if (first.kind == SpanKind.Number || first.kind == SpanKind.Date)
				{
					if (!isReverse)
					{
						second.increment = second.value - first.value;
						FillSeries(second);
					}
					else
					{
						first.increment = second.value - first.value;
						FillSeries(first);
					}
				}
				else if (first.kind == SpanKind.Text)
				{
					// Text with a shared prefix is stepped on its value field like a number;
					// different prefixes give each cell its own increment, and the two alternate.
					if (first.prefix == second.prefix)
					{
						if (!isReverse)
						{
							second.increment = second.value - first.value;
							FillSeries(second);
						}
						else
						{
							first.increment = second.value - first.value;
							FillSeries(first);
						}
					}
					else
					{
						first.ComputeIncrement();
						second.ComputeIncrement();
						FillCycle(list);
					}
				}
				else
				{
					// Same-kind pairs that are not number, date or text are copied, and this
					// return skips CopySettings.
					target.Fill(source);
					return;
				}
			}
			else
			{
				// Mixed kinds alternate, each cell advancing by its own increment.
				first.ComputeIncrement();
				second.ComputeIncrement();
				FillCycle(list);
			}
		}
		else
		{
			// Three or more steps are grouped into shared series before cycling.
			ComputeSeriesSteps(list);
			FillCycle(list);
		}
		CopySettings();
	}

	/// <summary>
	/// Groups each unassigned step with later steps of the same kind (for text, also the same
	/// prefix) and gives the whole group one shared Gap holding a running value and a step.
	/// </summary>
	private void ComputeSeriesSteps(System.Collections.Generic.List<StepCounter> steps)
	{
		for (int i = 0; i < steps.Count; i++)
		{
			StepCounter first = steps[i];
			// A step that already has a Gap was absorbed into an earlier group, so it is not
			// grouped again.
			if (first.formatter != null)
			{
				continue;
			}
			SpanKind kind = first.kind;
			if (kind == SpanKind.Copy)
			{
				continue;
			}
			System.Collections.Generic.List<StepCounter> list = new System.Collections.Generic.List<StepCounter>();
			// Becomes 1 at the first non-matching step and 2 if a match follows it, so a value
			// above 1 means the group is split; for Number, Text, Number it ends at 2.
			int breaks = 0;
			int next = i + 1;
			while (next < steps.Count)
			{
				StepCounter candidate = steps[next];
				if (candidate.formatter == null && first.kind == candidate.kind)
				{
					bool samePrefix = true;
					if (candidate.kind == SpanKind.Text)
					{
						samePrefix = first.prefix == candidate.prefix;
					}
					if (!samePrefix)
					{
						// A text step with a different prefix ends the scan for this group.
						break;
					}
					if (breaks == 1)
					{
						breaks++;
					}
					list.Add(candidate);
				}
				else if (breaks == 0)
				{
					breaks++;
				}
				next++;
			}
			if (list.Count == 0)
			{
				first.ComputeIncrement();
				// Moves on to the next step, so later steps and the reverse adjustment still
				// apply.
				continue;
			}
			if (list.Count == 1)
			{
				StepCounter single = list[0];
				// Two text cells split by other steps are not treated as a series and are copied
				// instead.
				if (first.kind == SpanKind.Text && breaks > 1)
				{
					single.kind = SpanKind.Copy;
					first.kind = SpanKind.Copy;
					continue;
				}
				Gap pairGap = new Gap();
				pairGap.current = single.value;
				// Values 5 and 8 give current 8 and step 3, and both steps get the same Gap
				// object.
				pairGap.step = single.value - first.value;
				first.formatter = pairGap;
				single.formatter = pairGap;
			}
			else
			{
				// A text group becomes a series only if it is contiguous and evenly spaced, so 1,
				// 3, 5 give step 2 and current 5; otherwise every member is copied.
				if (first.kind == SpanKind.Text)
				{
					double step = 0.0;
					StepCounter previous = list[0];
					bool isEven = true;
					if (breaks > 1)
					{
						isEven = false;
					}
					else
					{
						step = previous.value - first.value;
						for (int j = 1; j < list.Count; j++)
						{
							StepCounter current = list[j];
							if (current.value - previous.value != step)
							{
								isEven = false;
							}
							previous = current;
						}
					}
					if (isEven)
					{
						Gap textGap = new Gap();
						textGap.current = previous.value;
						textGap.step = step;
						first.formatter = textGap;
						for (int k = 0; k < list.Count; k++)
						{
							list[k].formatter = textGap;
						}
					}
					else
					{
						first.kind = SpanKind.Copy;
						for (int k = 0; k < list.Count; k++)
						{
							list[k].kind = SpanKind.Copy;
						}
					}
					continue;
				}
				// For numbers and dates the step is the mean spacing from first to last, and
				// current lands on the last value for even data: 1, 2, 3 give average 2, step 1,
				// current 3 + 2 - 1 - 1 = 3.
				double sum = first.value;
				for (int l = 0; l < list.Count; l++)
				{
					StepCounter item = list[l];
					sum += item.value;
				}
				double average = sum / (double)(list.Count + 1);
				StepCounter last = list[list.Count - 1];
				Gap gap = new Gap();
				gap.step = (last.value - first.value) / (double)list.Count;
				if (list.Count == 2)
				{
					gap.current = last.value + average - first.value - gap.step;
				}
				else if (list.Count == 3)
				{
					// list[1] is the group's third value, so 1, 2, 3, 4 give delta 2, step 1 and
					// current 4 + 1 - 1 = 4.
					double delta = list[1].value - first.value;
					gap.current = last.value + delta / 2.0 - gap.step;
				}
				else
				{
					// The values 1 to 5 give average 3, step 1 and current 1 * 4 / 2 + 3 = 5.
					gap.current = gap.step * (double)list.Count / 2.0 + average;
				}
				first.formatter = gap;
				for (int m = 0; m < list.Count; m++)
				{
					list[m].formatter = gap;
				}
			}
		}
		// In a reverse fill the last step's Gap is moved back one step for each earlier step, so
		// three steps with current 3 and step 1 end at 1.
		if (!isReverse)
		{
			return;
		}
		Gap lastGap = steps[steps.Count - 1].formatter;
		if (lastGap != null)
		{
			lastGap.current -= (double)(steps.Count - 1) * lastGap.step;
		}
	}

	/// <summary>
	/// Takes first together with the run of steps at the front of remaining that match its kind
	/// (for text, also its prefix), removing each match from remaining.
	/// </summary>
	private void MergeSeries(System.Collections.Generic.List<StepCounter> result, StepCounter first, System.Collections.Generic.List<StepCounter> remaining)
	{
		if (first.kind == SpanKind.Copy)
		{
			result.Add(first);
			return;
		}
		System.Collections.Generic.List<StepCounter> list = new System.Collections.Generic.List<StepCounter>();
		int index = 0;
		while (index < remaining.Count)
		{
			StepCounter candidate = remaining[index];
			if (first.kind != candidate.kind)
			{
				break;
			}
			bool samePrefix = true;
			if (candidate.kind == SpanKind.Text)
			{
				samePrefix = first.prefix == candidate.prefix;
			}
			if (!samePrefix)
			{
				break;
			}
			list.Add(candidate);
			// index stays 0, so each removal brings the next candidate to the front.
			remaining.RemoveAt(index);
		}
		if (list.Count == 0)
		{
			if (first.kind != SpanKind.Copy)
			{
				first.ComputeIncrement();
			}
			result.Add(first);
			return;
		}
		if (list.Count == 1)
		{
			StepCounter single = list[0];
			single.increment = single.value - first.value;
			result.Add(single);
			if (result.Count == 0 && remaining.Count == 0)
			{
				return;
			}
			result.Add(single);
			return;
		}
		if (first.kind == SpanKind.Text)
		{
			double step = 0.0;
			StepCounter previous = list[0];
			step = previous.value - first.value;
			bool isEven = true;
			for (int j = 1; j < list.Count; j++)
			{
				StepCounter current = list[j];
				if (current.value - previous.value != step)
				{
					isEven = false;
				}
				previous = current;
			}
			if (isEven)
			{
				result.Add(first);
				first.increment = step;
				if (result.Count == 0 && remaining.Count == 0)
				{
					return;
				}
				for (int k = 0; k < list.Count; k++)
				{
					result.Add(first);
				}
			}
			else
			{
				// Unevenly spaced text is copied cell by cell.
				first.kind = SpanKind.Copy;
				result.Add(first);
				for (int l = 0; l < list.Count; l++)
				{
					StepCounter item = list[l];
					item.kind = SpanKind.Copy;
					result.Add(item);
				}
			}
			return;
		}
		double sum = first.value;
		for (int m = 0; m < list.Count; m++)
		{
			StepCounter item = list[m];
			sum += item.value;
		}
		double average = sum / (double)(list.Count + 1);
		StepCounter last = list[list.Count - 1];
		// Values 1, 2, 3 give increment (3 - 1) / 2 = 1 and average 2, so value becomes 3.
		first.increment = (last.value - first.value) / (double)list.Count;
		first.value = first.increment + average;
		result.Add(first);
		if (result.Count == 0 && remaining.Count == 0)
		{
			return;
		}
		for (int n = 0; n < list.Count; n++)
		{
			result.Add(first);
		}
	}

	/// <summary>
	/// Writes successive values from one step into target cells in fill direction until the cursor
	/// leaves the target; Values keeps each target's own style, other kinds take the source cell's
	/// stored format.
	/// </summary>
	private void FillSeries(StepCounter step)
	{
		CellEditor cell;
		do
		{
			cell = ((!isReverse) ? NextCell() : PreviousCell());
			if (cell == null)
			{
				break;
			}
			if (fillKind != AutoFillKind.Values)
			{
				cell.SetStyleIndex(step.options.GetStoredFormat());
			}
			cell.SetText(step.Next());
		}
		while (cell != null);
	}

	private void FillCycle(System.Collections.Generic.List<StepCounter> steps)
	{
		CellEditor cell;
		if (!isReverse)
		{
			int index = 0;
			do
			{
				// A forward fill cycles through the steps until the target runs out; a reverse
				// fill cycles through them backward.
				index %= steps.Count;
				StepCounter step = steps[index];
				cell = NextCell();
				if (cell == null)
				{
					break;
				}
				ApplyStep(step, cell);
				index++;
			}
			while (cell != null);
			return;
		}
		// Reverse starts from the last step and moves backward with wraparound, so for three steps
		// i runs 2, 1, 0, 2 and so on.
		for (int i = steps.Count - 1; ; i = (i + steps.Count - 1) % steps.Count)
		{
			StepCounter step = steps[i];
			cell = PreviousCell();
			if (cell != null)
			{
				ApplyStep(step, cell);
				continue;
			}
			break;
		}
	}

	/// <summary>
	/// Copy steps duplicate the source cell, others get its format and the step's next value; a
	/// merged source re-creates a merge of the same size, so rows 2 to 4 and columns 1 to 2 give 3
	/// by 2.
	/// </summary>
	private static void ApplyStep(StepCounter step, CellEditor cell)
	{
		StepCounter counter = step;
		if (counter.kind != SpanKind.Copy)
		{
			cell.SetStyleIndex(step.options.GetStoredFormat());
			cell.SetText(step.Next());
		}
		else
		{
			cell.CopyFrom(step.options);
		}
		if (!step.direction.IsEmpty())
		{
			cell.Context.Merge(cell.GetRow(), cell.GetColumn(), step.direction.EndRow - step.direction.StartRow + 1, step.direction.EndColumn - step.direction.StartColumn + 1);
		}
	}

	/// <summary>
	/// Gathers each source cell's value object in enumeration order.
	/// </summary>
	private System.Collections.ArrayList CollectValues()
	{
		System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
		System.Collections.IEnumerator enumerator = source.EnumerateCells();
		while (enumerator.MoveNext())
		{
			arrayList.Add(((CellEditor)enumerator.Current).GetValueObject());
		}
		return arrayList;
	}

	/// <summary>
	/// Creates one step per source cell in enumeration order, each keeping its source cell in
	/// options for formats and copies.
	/// </summary>
	private System.Collections.Generic.List<StepCounter> BuildSteps()
	{
		System.Collections.Generic.List<StepCounter> list = new System.Collections.Generic.List<StepCounter>();
		System.Collections.IEnumerator enumerator = source.EnumerateCells();
		while (enumerator.MoveNext())
		{
			CellEditor cell = (CellEditor)enumerator.Current;
			StepCounter step = new StepCounter(isReverse);
			list.Add(step);
			step.options = cell;
			CellRange4 mergedArea = cell.GetMergedArea();
			// Row is compared with the merged area's first row and column with its first column.
			if (mergedArea != null && cell.GetRow() == mergedArea.FirstRow() && cell.GetColumn() == mergedArea.FirstColumn())
			{
				// Only the top-left cell of a merged area records its bounds, so the merge is
				// re-created once per area.
				step.direction = mergedArea.Bounds;
			}
			// Formula cells are copied rather than stepped, whatever their value type.
			if (cell.IsFormulaCurrent())
			{
				step.kind = SpanKind.Copy;
				continue;
			}
			switch (cell.GetValueType())
			{
			case CellKind3.Number:
				step.value = cell.GetDouble();
				step.kind = SpanKind.Number;
				break;
			case CellKind3.Date:
				step.value = cell.GetDouble();
				step.kind = SpanKind.Date;
				break;
			default:
				if (cell.GetValueType() == CellKind3.Text)
				{
					// Text goes to StepCounter.Parse, which fills in the step's fields from the
					// displayed text.
					StepCounter.Parse(step, cell.GetDisplayText());
				}
				else
				{
					// Any other value type is copied.
					step.kind = SpanKind.Copy;
				}
				break;
			}
		}
		return list;
	}

	/// <summary>
	/// Advances the cursor and returns null once it passes the end of the target, which ends the
	/// fill loops.
	/// </summary>
	private CellEditor NextCell()
	{
		position++;
		if (isHorizontal)
		{
			if (position >= target.Width())
			{
				return null;
			}
			return target[position, 0];
		}
		if (position >= target.Height())
		{
			return null;
		}
		return target[0, position];
	}

	/// <summary>
	/// Moves the cursor back and returns null once it drops below index 0.
	/// </summary>
	private CellEditor PreviousCell()
	{
		position--;
		if (isHorizontal)
		{
			if (position < 0)
			{
				return null;
			}
			return target[position, 0];
		}
		if (position < 0)
		{
			return null;
		}
		return target[0, position];
	}
}
