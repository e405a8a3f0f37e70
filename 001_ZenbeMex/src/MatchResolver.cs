/// <summary>
/// Routes each input buffer to one of seven command handlers, all built over the same reader state.
/// One of them is held as current, and it starts as the list-level text handler. Matches offers the
/// buffer to current first, then to the others in a fixed order, and makes whichever accepts it the
/// new current. A current handler that reports itself busy blocks all routing, except when it is
/// the property handler.
/// </summary>
internal sealed class MatchResolver
{
	private readonly bfc genericHandler;
	private readonly oay secondaryHandler;
	private readonly ListLevelTextHandler listTextHandler;
	private readonly PropertyCommandHandler propertyHandler;
	private readonly TableCellCommandHandler tableCellHandler;
	private readonly tku tableHandler;
	private readonly oxv auxiliaryHandler;
	private TableCommandBase current;

	internal MatchResolver(RtfReaderState renderingState)
	{
		this.genericHandler = new bfc(renderingState);
		this.secondaryHandler = new oay(renderingState);
		this.listTextHandler = new ListLevelTextHandler(renderingState);
		this.propertyHandler = new PropertyCommandHandler(renderingState);
		this.tableCellHandler = new TableCellCommandHandler(renderingState);
		this.tableHandler = new tku(renderingState, tableCellHandler);
		this.auxiliaryHandler = new oxv(renderingState);
		this.current = this.listTextHandler;
	}

	internal bool Matches(ValueBuffer context)
	{
		// While a busy handler other than the property handler is current, no handler gets the
		// buffer and false is returned.
		if (IsCurrentBusy())
			return false;

		if (this.current.agwz(context))
			return true;

		// The order of these attempts sets precedence when more than one handler would accept the
		// same buffer.
		if (TrySwitchTo(this.listTextHandler, context))
			return true;

		if (TrySwitchTo(this.propertyHandler, context))
			return true;

		if (TrySwitchTo(this.tableHandler, context))
			return true;

		if (TrySwitchTo(this.tableCellHandler, context))
			return true;

		if (TrySwitchTo(this.auxiliaryHandler, context))
			return true;

		if (TrySwitchTo(this.secondaryHandler, context))
			return true;

		if (TrySwitchTo(this.genericHandler, context))
			return true;

		return false;
	}

	internal void ResetPrimary()
	{
		this.propertyHandler.ResetParagraphState();
	}

	internal void ResetDefault()
	{
		this.listTextHandler.erum();
	}

	private bool IsCurrentBusy()
	{
		return this.current.agwz() && this.current != this.propertyHandler;
	}

	private bool TrySwitchTo(TableCommandBase listItemCalculator, ValueBuffer context)
	{
		// Current already declined the buffer in Matches, so it is not asked again.
		if (this.current == listItemCalculator)
		{
			return false;
		}

		if (listItemCalculator.agwz(context))
		{
			this.current = listItemCalculator;
			return true;
		}

		return false;
	}
}
