/// <summary>
/// Evaluates a value against a target evaluation context and keeps the last outcome, which each
/// result getter returns as is.
/// </summary>
internal sealed class LinkHandler : BaseResult, Factory, ElementBase {
    private EvalContext target;
    private Cell2 result = ArgumentSentinels.Empty2;
    internal LinkHandler(EvalContext cell) {
        this.target = cell;
    }

    /// <summary>
    /// A null cell keeps this handler; any other cell gets a new handler whose result starts at the
    /// empty sentinel.
    /// </summary>
    public ElementBase WithTarget(EvalContext cell) {
        if (cell == null) {
            return this;
        }

        return new LinkHandler(cell);
    }

    public ValueKind4 Kind() {
        return ValueKind4.Function;
    }

    public bool IsActive() {
        return true;
    }

    public void SetActive(bool yes) { }

    public void CopyTarget(EvalContext cell) {
        // Copies row and column into the existing target instead of replacing it, so everything
        // holding that same context sees the move.
        if (cell != this.target) {
            this.target.Row = cell.Row;
            this.target.Column = cell.Column;
        }
    }

    public bool TryReset(Cell2 compiler) {
        if (compiler == BoolValue.Instance) {
            this.result = ArgumentSentinels.Empty2;
            return true;
        }

        return false;
    }

    /// <summary>
    /// A pending value is kept and reported as not done, a resolved value is kept and reported as
    /// done, and anything else resets the result to the empty sentinel and also reports done.
    /// </summary>
    public bool TryApply(Cell2 compiler) {
        Cell2 evaluated = compiler.Evaluate(this.target);
        if (evaluated.IsPending()) {
            this.result = evaluated;
            return false;
        }

        if (evaluated.IsResolved()) {
            this.result = evaluated;
            return true;
        }

        this.result = ArgumentSentinels.Empty2;
        return true;
    }

    public Cell2 GetResult() {
        return this.result;
    }

    public Cell2 GetResultCopy(bool z) {
        return this.result;
    }

    public Cell2 Result() {
        return this.result;
    }

    public bool CanRun() {
        return true;
    }
}
