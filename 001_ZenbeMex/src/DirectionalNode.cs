/// <summary>
/// A cell walker that moves one cell per step, in a fixed direction chosen from the context's state
/// at construction.
/// </summary>
internal sealed class DirectionalNode : CellWalker
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly int step;

    internal DirectionalNode(CellContext context)
        : base(context)
    {
        switch (context.GetState())
        {
            case CellState2.Backward:
                step = -1;
                break;
            case CellState2.Forward:
                step = 1;
                break;
            // For any state other than Backward or Forward, step is not assigned here and
            // CellWalker.Fail is called.
            default:
                CellWalker.Fail();
                break;
        }
    }

    protected override bool CheckDirection()
    {
        // Returns whatever MoveBy reports for a move of -1 or +1.
        return CurrentCell.MoveBy(step);
    }
}
