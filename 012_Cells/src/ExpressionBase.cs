internal abstract partial class ExpressionBase : ElementBase
{
	/// <summary>
	/// Holds the position this expression is anchored to. MoveTo writes the new bkye and bkyf into
	/// this object in place, so the context passed to the constructor is changed rather than
	/// replaced.
	/// </summary>
	internal readonly EvalContext anchor;

	internal readonly Cell2 host;

	public abstract ElementBase WithAnchor(EvalContext context);

	public abstract bool IsActive();

	public abstract void SetActive(bool value);

	public ExpressionBase(EvalContext context, Cell2 cell)
	{
		anchor = context;
		host = cell;
	}

	public virtual void MoveTo(EvalContext context)
	{
		// Acts only when given a different context object whose bkye or bkyf differs. The host's
		// ped gets the new context with the old values before they are overwritten. Passing the
		// same object, or one with equal values, does nothing.
		if ((object)context != (object)anchor && (context.bkye != anchor.bkye || context.bkyf != anchor.bkyf))
		{
			host.ped(context, anchor.bkye, (int)anchor.bkyf, false);
			anchor.bkye = context.bkye;
			anchor.bkyf = context.bkyf;
		}
	}

	public ValueKind4 Kind()
	{
		return ValueKind4.Function;
	}

	/// <summary>
	/// Feeds first to a single-block matcher, and feeds second only if sbe reports no match. The
	/// result is sbe after the last cell fed.
	/// </summary>
	internal static bool Matches(EvalContext context, DataBlock block, Cell2 first, Cell2 second)
	{
		SingleBlockMatcher matcher = new SingleBlockMatcher(context, block);
		matcher.sbf(first);
		if (!matcher.sbe())
		{
			matcher.sbf(second);
		}
		return matcher.sbe();
	}

	internal static bool Matches(EvalContext context, DataBlock block, Cell2 first, Cell2[] cells, int start, int count)
	{
		SingleBlockMatcher matcher = new SingleBlockMatcher(context, block);
		matcher.sbf(first);
		if (matcher.sbe())
		{
			return true;
		}
		// Scans the slice backwards from its last cell down to start. For example, start 2 and
		// count 3 visit indexes 4, 3, 2 and stop at the first cell for which sbe is true. A count
		// of zero tests only first.
		for (int index = start + count - 1; index >= start; index--)
		{
			matcher.sbf(cells[index]);
			if (matcher.sbe())
			{
				return true;
			}
		}
		return false;
	}

	internal static bool Matches(EvalContext context, DataBlock block, DataBlock otherBlock, Cell2 first, Cell2 second)
	{
		// Same first-then-second order as the single-block overload, with a matcher built over
		// both blocks.
		BlockPairMatcher matcher = new BlockPairMatcher(context, block, otherBlock);
		matcher.sbf(first);
		if (!matcher.sbe())
		{
			matcher.sbf(second);
		}
		return matcher.sbe();
	}

	internal static bool Matches(EvalContext context, DataBlock block, DataBlock otherBlock, Cell2 first, Cell2[] cells, int start, int count)
	{
		BlockPairMatcher matcher = new BlockPairMatcher(context, block, otherBlock);
		matcher.sbf(first);
		if (matcher.sbe())
		{
			return true;
		}
		for (int index = start + count - 1; index >= start; index--)
		{
			matcher.sbf(cells[index]);
			if (matcher.sbe())
			{
				return true;
			}
		}
		return false;
	}

	internal static bool Matches(EvalContext context, Cell2[] rangeCells, int rangeStart, int rangeCount, Cell2 first, Cell2[] cells, int start, int count)
	{
		// Matches against a cell range instead of blocks; candidates are visited in the same order
		// as in the array overloads.
		CellRangeMatcher matcher = new CellRangeMatcher(context, rangeCells, rangeStart, rangeCount);
		matcher.sbf(first);
		if (matcher.sbe())
		{
			return true;
		}
		for (int index = start + count - 1; index >= start; index--)
		{
			matcher.sbf(cells[index]);
			if (matcher.sbe())
			{
				return true;
			}
		}
		return false;
	}

	private abstract partial class BlockMatcher : MatcherBase2
	{
		private readonly EvalContext context;

		private bool matched;

		protected abstract bool Test(DataBlock block);

		internal BlockMatcher(EvalContext evalContext)
			: base(0)
		{
			context = evalContext;
		}
	}

	private sealed partial class SingleBlockMatcher : BlockMatcher
	{
		private readonly DataBlock block;

		internal SingleBlockMatcher(EvalContext evalContext, DataBlock dataBlock)
			: base(evalContext)
		{
			block = dataBlock;
		}
	}

	private sealed partial class BlockPairMatcher : BlockMatcher
	{
		private readonly DataBlock firstBlock;

		private readonly DataBlock secondBlock;

		internal BlockPairMatcher(EvalContext evalContext, DataBlock first, DataBlock second)
			: base(evalContext)
		{
			firstBlock = first;
			secondBlock = second;
		}
	}

	private sealed partial class CellRangeMatcher : BlockMatcher
	{
		private readonly Cell2[] cells;

		private readonly int start;

		private readonly int end;

		internal CellRangeMatcher(EvalContext evalContext, Cell2[] rangeCells, int rangeStart, int rangeCount)
			: base(evalContext)
		{
			cells = rangeCells;
			start = rangeStart;
			// end is exclusive, start plus count; start 2 with count 3 gives 5.
			end = rangeStart + rangeCount;
		}
	}
}
