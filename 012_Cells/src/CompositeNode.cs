/*
 * Builds criteria-filtered cursors for an evaluation over several ranges and criteria, then merges
 * them into one aggregating cursor. Callers invoke CompileBranch once per range and criteria pair;
 * each call advances index and stores a cursor in results at that slot. CollapseResults then
 * merges the slots. Descriptors keep reusable per-slot cursors or caches across evaluations, while
 * large ranges may instead be shared through the keyed cache in context.Settings. Handle rebases
 * the stored descriptors and resets index and the learned area size, so the next round starts
 * fresh.
 */
using System.Text;

internal sealed class CompositeNode : ComponentBase
{
	/// <summary>
	/// Cache entry used for fallback cursors: it forwards to the inner cursor and keeps alongside
	/// it the reference operand and matcher it was built from.
	/// </summary>
	private sealed class WrappedResult : ForwardingNode
	{
		private readonly ReferenceOperand2 operand;

		private readonly ValueMatcher matcher;

		internal WrappedResult(ICursor inner, ReferenceOperand2 operand, ValueMatcher matcher)
			: base(inner)
		{
			this.operand = operand;
			this.matcher = matcher;
		}
	}

	/// <summary>
	/// One slot per range and criteria pair. A slot holds a reusable cursor, a NodeCache,
	/// NullDescriptor.Instance when array mode kept nothing reusable, or null before first use.
	/// </summary>
	private readonly DescriptorBase[] descriptors;

	/// <summary>
	/// Cursors produced in the current round, each written by CompileBranch at the slot given by
	/// index.
	/// </summary>
	private readonly ICursor[] results;

	/// <summary>
	/// Row and column counts of the first area seen in a round; -1 until then, and every later area
	/// must match them.
	/// </summary>
	private int rowCount = -1;

	private int columnCount = -1;

	/// <summary>
	/// Slot of the current CompileBranch call; -1 when no round is running, so the first call moves
	/// it to 0.
	/// </summary>
	private int index = -1;

	internal CompositeNode(int count)
	{
		descriptors = new DescriptorBase[count];
		results = new ICursor[count];
	}

	/// <summary>
	/// Presetting the size means even the first area is checked against it instead of defining it.
	/// </summary>
	internal CompositeNode(int count, int rowCount, int columnCount)
	{
		descriptors = new DescriptorBase[count];
		results = new ICursor[count];
		this.rowCount = rowCount;
		this.columnCount = columnCount;
	}

	public bool GetFlag()
	{
		return true;
	}

	/// <summary>
	/// Passes the flag to every non-null descriptor; the cursors in results are not touched.
	/// </summary>
	public void SetFlag(bool value)
	{
		DescriptorBase[] array = descriptors;
		foreach (DescriptorBase descriptor in array)
		{
			if (descriptor != null)
			{
				((ComponentBase)descriptor).SetFlag(value);
			}
		}
	}

	public bool IsActive()
	{
		return index > -1;
	}

	/// <summary>
	/// Uses index as its loop counter, so IsActive reports true while this runs. A descriptor whose
	/// Rebase returns a different object is replaced by it and flagged true.
	/// </summary>
	public void Handle(EvalContext context)
	{
		index = 0;
		while (index < descriptors.Length)
		{
			DescriptorBase descriptor = descriptors[index];
			if (descriptor != null)
			{
				DescriptorBase rebased = descriptor.Rebase(context);
				if (rebased != descriptor)
				{
					((ComponentBase)rebased).SetFlag(true);
					descriptors[index] = rebased;
				}
			}
			index++;
		}
		// Resetting index and the size lets the next round start at slot 0 and learn its area size
		// again.
		index = -1;
		rowCount = -1;
		columnCount = -1;
	}

	/// <summary>
	/// Returns the resolved non-reference value or a #VALUE error when the pair cannot be filtered,
	/// and null once a cursor has been stored in results[index].
	/// </summary>
	internal Cell2 CompileBranch(Cell2 operand, Cell2 criteria, EvalContext context)
	{
		index++;
		Cell2 resolved = ValueFactory2.FollowReferenceChain(operand, context);
		if (resolved.DataType() != ValueKind4.Reference)
		{
			// On failure, steps index back through every earlier slot and flags its result true,
			// leaving index at -1 so the round is over.
			if (index >= 0)
			{
				index--;
				while (index > -1)
				{
					((ComponentBase)results[index]).SetFlag(true);
					index--;
				}
			}
			return resolved;
		}
		AreaToken area = ((ReferenceOperand2)resolved).GetArea();
		// For example, a first area of 10x1 fixes the size, and a later 10x2 area returns #VALUE.
		if (rowCount < 0)
		{
			rowCount = area.GetRowCount();
			columnCount = area.GetColumnCount();
		}
		else if (area.GetRowCount() != rowCount || area.GetColumnCount() != columnCount)
		{
			if (index >= 0)
			{
				index--;
				while (index > -1)
				{
					((ComponentBase)results[index]).SetFlag(true);
					index--;
				}
			}
			return ErrorValue.ValueError;
		}
		Cell2 criteriaValue = criteria.EvaluateValue(context);
		// Text criteria longer than 255 characters are rejected with #VALUE.
		if (criteriaValue.IsText()
			&& ((SortKey)criteriaValue).Text().Length > 255)
		{
			if (index >= 0)
			{
				index--;
				while (index > -1)
				{
					((ComponentBase)results[index]).SetFlag(true);
					index--;
				}
			}
			return ErrorValue.ValueError;
		}
		string cacheKey = null;
		// Array-mode path: per-slot descriptors let one cursor serve the many cells of the array
		// bounds.
		if (context.InArrayMode
			&& !context.Bounds.IsSingleCell()
			&& context.Settings.Kind != ContextKind.Manual)
		{
			ICursor cursor = null;
			if (descriptors[index] != null)
			{
				cursor = descriptors[index].Get(context);
				if (cursor != null)
				{
					// A cursor whose flag is false is sliced into a new cursor; a true flag lets
					// it be used directly.
					if (!((ComponentBase)cursor).GetFlag())
					{
						cursor = cursor.Slice(context);
					}
					((ComponentBase)cursor).Handle(context);
					results[index] = cursor;
					return null;
				}
			}
			CellFlags3 savedFlags = context.SpanFlags;
			// A slot already marked NullDescriptor starts with no span flags, so it reaches the
			// default case again and stays uncached.
			if (descriptors[index] == NullDescriptor.Instance)
			{
				context.SpanFlags = CellFlags3.None;
			}
			else
			{
				context.ResetSpanFlags();
				context.SpanFlags &= criteria.GetSpanFlags(context, false);
			}
			CellFlags3 criteriaFlags = context.SpanFlags;
			ValueMatcher matcher = StatisticalFunctions.ParseCriteria(criteriaValue, context, new ValueFactory());
			// Mode 2 is used when the operator is 11 with a non-string value; otherwise mode 3.
			cursor = ((ReferenceOperand2)resolved).CreateFilteredCursor(context, matcher, (matcher.GetOperator() != 11 || matcher.GetValueKind() == ValueKind4.String) ? 3 : 2);
			context.SpanFlags &= criteriaFlags;
			if (cursor != null)
			{
				results[index] = cursor;
				return null;
			}
			// Fallback when the reference yields no filtered cursor: the operand's cells are
			// filtered through a FilterSource built from the matcher.
			cursor = new CursorFilter(operand.ToCursor(context, CellFlags.AsReference), new FilterSource(context, matcher, context.FilterRow, context.FilterColumn, false), context);
			// The remaining span directions decide how the cursor is kept. Both stores an array
			// view. Rows or Columns keep it only when the bounds extend that way, through a
			// NodeCache when they extend both ways. Any other case marks the slot NullDescriptor.
			switch (context.SpanFlags)
			{
			case CellFlags3.Both:
				cursor = ArrayViewFactory.CreateView(cursor, context);
				descriptors[index] = cursor;
				break;
			case CellFlags3.Rows:
				if (context.Bounds.GetRowCount() > 1)
				{
					if (cursor.IsMerged())
					{
						cursor = ArrayViewFactory.CreateView(cursor, context);
					}
					if (context.Bounds.GetColumnCount() > 1)
					{
						if (descriptors[index] == null)
						{
							descriptors[index] = new NodeCache(context, false);
						}
						descriptors[index].Set(context, cursor);
					}
					else
					{
						descriptors[index] = cursor;
					}
				}
				else
				{
					descriptors[index] = NullDescriptor.Instance;
				}
				break;
			case CellFlags3.Columns:
				if (context.Bounds.GetColumnCount() > 1)
				{
					if (cursor.IsMerged())
					{
						cursor = ArrayViewFactory.CreateView(cursor, context);
					}
					if (context.Bounds.GetRowCount() > 1)
					{
						if (descriptors[index] == null)
						{
							descriptors[index] = new NodeCache(context, true);
						}
						descriptors[index].Set(context, cursor);
					}
					else
					{
						descriptors[index] = cursor;
					}
				}
				else
				{
					descriptors[index] = NullDescriptor.Instance;
				}
				break;
			default:
				descriptors[index] = NullDescriptor.Instance;
				break;
			}
			// Restores the span flags that the steps above changed.
			context.SpanFlags = savedFlags;
			results[index] = cursor;
			return null;
		}
		// Single-cell or non-array path: the criteria are parsed once, and a large range may be
		// shared through the settings cache.
		ValueMatcher criteriaMatcher = StatisticalFunctions.ParseCriteria(criteriaValue, context, new ValueFactory());
		ICursor result = null;
		// Only ranges over 100 rows or columns consider the shared cache; 150x1 qualifies, 100x100
		// does not.
		if (rowCount > 100 || columnCount > 100)
		{
			CellRef cell = area.GetCellRef();
			if (cell == null)
			{
				cell = context.CurrentCell;
			}
			CellRange6 range = area.GetRange();
			// Caching is off when a dirty range in the settings intersects this range on the
			// cell's sheet.
			bool useCache = !context.Settings.HasDirtyRanges || !context.Settings.DirtyRanges.Intersects(range, cell.SheetIndex);
			if (useCache)
			{
				RectangleSet ranges = null;
				if (context.HolderKind == Context2.ConditionalFormat)
				{
					ranges = ((Cell4)context.Holder).Owner.Ranges;
				}
				else if (context.HolderKind == Context2.DataValidation)
				{
					ranges = ((DataValidation)context.Holder).Ranges;
				}
				// For conditional-format and data-validation holders, this gathers the directions
				// their ranges extend in, stopping once both rows and columns are found.
				if (ranges != null)
				{
					CellFlags3 spanFlags = CellFlags3.None;
					foreach (CellRange6 item in ranges)
					{
						if (!item.IsSingleRow())
						{
							spanFlags |= CellFlags3.Rows;
							if (spanFlags == CellFlags3.Both)
							{
								break;
							}
						}
						if (!item.IsSingleColumn())
						{
							spanFlags |= CellFlags3.Columns;
							if (spanFlags == CellFlags3.Both)
							{
								break;
							}
						}
					}
					// All-single-cell holder ranges disable the cache, as does a criteria or
					// operand that does not vary along every such direction.
					if (spanFlags == CellFlags3.None)
					{
						useCache = false;
					}
					else if ((criteria.GetSpanFlags(context, false) & spanFlags) != spanFlags || (operand.GetSpanFlags(context, true) & spanFlags) != spanFlags)
					{
						useCache = false;
					}
				}
			}
			if (useCache)
			{
				// The key joins workbook index, sheet index, range, operator text and criteria
				// value; workbook 0 and sheet 1 give a key starting "0-1-".
				StringBuilder stringBuilder = new StringBuilder(32);
				stringBuilder.Append(StringConverter.IntToText((int)cell.WorkbookIndex));
				stringBuilder.Append('-');
				stringBuilder.Append(StringConverter.IntToText((int)cell.SheetIndex));
				stringBuilder.Append('-');
				RangeOps.AppendRange(stringBuilder, range.StartRow, range.EndRow, range.StartColumn, range.EndColumn);
				stringBuilder.Append(criteriaMatcher.GetOperatorText());
				criteriaMatcher.GetValue().AppendTo(stringBuilder, context.GetFormatContext());
				cacheKey = stringBuilder.ToString();
				object cached = context.Settings.GetCached(cacheKey);
				if (cached != null)
				{
					ICursor cachedCursor = (ICursor)cached;
					ICursor rebased = (ICursor)cachedCursor.Rebase(context);
					if (rebased != cachedCursor)
					{
						context.Settings.ReplaceCached(cacheKey, rebased);
					}
					else if (((ComponentBase)rebased).GetFlag())
					{
						((ComponentBase)rebased).SetFlag(false);
					}
					else
					{
						rebased = rebased.Slice(context);
						context.Settings.ReplaceCached(cacheKey, rebased);
					}
					results[index] = rebased;
					return null;
				}
			}
		}
		ReferenceOperand2 reference = (ReferenceOperand2)resolved;
		int mode;
		// Mode 0 for operator 11 with a non-string value, otherwise mode 1.
		if (criteriaMatcher.GetOperator() == 11 && criteriaMatcher.GetValueKind() != ValueKind4.String)
		{
			mode = 0;
		}
		else
		{
			mode = 1;
		}
		result = reference.CreateFilteredCursor(context, criteriaMatcher, mode);
		if (result == null)
		{
			result = resolved.ToCursor(context, CellFlags.AsReference);
			// A sparse source cancels caching of the fallback cursor.
			if (cacheKey != null && result.IsSparse())
			{
				cacheKey = null;
			}
			result = new CursorFilter(result, new FilterSource(context, criteriaMatcher, context.FilterRow, context.FilterColumn, false), context);
			if (cacheKey != null)
			{
				// A cached fallback is stored as an array view wrapped in WrappedResult, while
				// this call keeps the unwrapped view.
				result = ArrayViewFactory.CreateView(result, context);
				context.Settings.PutCached(cacheKey, new WrappedResult(result, reference, criteriaMatcher));
			}
		}
		else if (cacheKey != null)
		{
			context.Settings.PutCached(cacheKey, result);
		}
		results[index] = result;
		return null;
	}

	/// <summary>
	/// Merges the slots with a ResultAggregator: one slot is returned as is, two are broadcast as a
	/// pair, single-row or single-column areas use a ListNode, and all others use a
	/// CrossRangeIterator.
	/// </summary>
	internal ICursor CollapseResults(EvalContext context)
	{
		if (results.Length == 1)
		{
			return results[0];
		}
		if (results.Length == 2)
		{
			return ArrayViewFactory.BroadcastPair(results[0], results[1], context, new ResultAggregator(context, true));
		}
		if (rowCount == 1 || columnCount == 1)
		{
			return new ListNode(results, new ResultAggregator(context, true), context);
		}
		return new CrossRangeIterator(results, new ResultAggregator(context, true), context);
	}
}
