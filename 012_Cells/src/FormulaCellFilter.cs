/// <summary>
/// Selects the rows whose cell kind in the value buffer is Formula.
/// </summary>
internal sealed class FormulaCellFilter : RecordIndex
{
	protected override bool Matches(ValueBuffer cells, int row)
	{
		return cells.GetHandle(row) == ValueKind11.Formula;
	}
}
