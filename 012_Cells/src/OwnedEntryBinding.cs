/// <summary>
/// Passes the cell format and column given to ApplyAt on to the Members of the build context
/// supplied at construction.
/// </summary>
internal sealed class OwnedEntryBinding : FormulaContext2
{
	[Tracked]
	private BuildContext _context;
	internal OwnedEntryBinding(BuildContext context, IFlagSource source) : base(context.Settings, source)
	{
		this._context = context;
	}

	internal override void ApplyAt(CellFormat7 row, int col)
	{
		_context.Members.Apply(row, col);

	}
}
