/// <summary>
/// Binds the evaluated value of a source cell to the formula cells it is routed to.
/// </summary>
internal sealed class ValueBinder : IEventRouter
{
    internal Cell2 source;
    internal ICursor result;

    /// <summary>
    /// After this, source must be set again before OnCreated, which calls source.Calculate.
    /// </summary>
    internal void ResetState()
    {
        source = null;
        result = null;
    }

    public void OnCreated(EvalContext context, FormulaCell2 cell)
    {
        result = ArrayViewFactory.Evaluate(source.Calculate(context, CellFlags.Array), context);
    }

    public void OnUpdated(EvalContext context, FormulaCell2 cell)
    {
        CellRange6 range = ((FormulaCell4)cell).GetRange();
        if (cell.Kind == FormulaKind.Normal)
        {
            // Normal formula cells use the TypeMatchTest overload that also takes ValueKind11.RK;
            // other kinds use the single-argument one. Both start at the range's first row and
            // column.
            context.Cells.ApplyMatch(range, range.FirstRow, range.FirstColumn, new TypeMatchTest(2, ValueKind11.RK, 2), false, false);
            return;
        }
        context.Cells.ApplyMatch(range, range.FirstRow, range.FirstColumn, new TypeMatchTest(2), false, false);
    }

    public void OnDeleted(EvalContext context, FormulaCell2 cell)
    {
    }

    public void OnMoved(EvalContext context, FormulaCell2 cell)
    {
    }
}
