/// <summary>
/// Holds evaluated cells in the base class's Slots array, sized from the function context's slot
/// count, and hands out cursors and readers over those slots. When the evaluation context tracks
/// dependencies, both store methods evaluate a cell and AND the result into the context flags,
/// passing whether the format table marks that slot as shared. Every factory captures the context's
/// current row and column at the moment it is called.
/// </summary>
internal sealed class CellValueStore : NodeBuilder
{
	private readonly FormulaFunctionContext functionContext;

	private readonly CellFormatTable formatTable;

	public CellValueStore(FormulaFunctionContext functionContext, EvalContext context)
		: base(context, functionContext.GetSlotCount())
	{
		this.functionContext = functionContext;
		formatTable = functionContext.GetWorksheet().GetFormatTable();
	}

	public override void StoreSlotCopy(int index, Cell2 cell)
	{
		Slots[index] = cell;
		if (Context.TrackDependencies)
		{
			EvalContext obj = Context;
			obj.Flags &= cell.Evaluate(Context, formatTable.GetFlags(index) == CellFlags.Shared);
		}
	}

	protected override void StoreSlot(int index, Cell2 cell)
	{
		Slots[index] = cell;
		if (Context.TrackDependencies)
		{
			EvalContext obj = Context;
			// Evaluates the cell the function context keeps at this index, not the cell just
			// stored.
			obj.Flags &= functionContext.GetCells()[index].Evaluate(Context, formatTable.GetFlags(index) == CellFlags.Shared);
		}
	}

	protected override CellCursor2 CreateSingle(int index)
	{
		return new SingleCellCursor(Context, functionContext, Slots, Context.CurrentRow, Context.CurrentColumn, index);
	}

	protected override BaseResult CreatePair(int first, int second)
	{
		return new SlotPair(Context, functionContext, Slots, Context.CurrentRow, Context.CurrentColumn, first, second);
	}

	protected override CellReader CreateGroup(int[] indices)
	{
		return new IndexedRangeCursor(Context, functionContext, Slots, Context.CurrentRow, Context.CurrentColumn, indices);
	}

	protected override CellReader CreateRange(int start, int end)
	{
		return new BlockReader(Context, functionContext, Slots, Context.CurrentRow, Context.CurrentColumn, start, end);
	}

	protected override CellReader CreateTail(int start)
	{
		return new SingleCellReader(Context, functionContext, Slots, Context.CurrentRow, Context.CurrentColumn, start);
	}
}
