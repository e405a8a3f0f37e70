/// <summary>
/// Sequence rule that resolves to its position.
/// </summary>
internal sealed class SignatureContext : SequenceRuleBase
{
    /// <summary>
    /// Creates an instance.
    /// </summary>
    /// <param name="metrics">The font metrics.</param>
    /// <param name="item">The child item.</param>
    /// <param name="dataSet">The table data set.</param>
    public SignatureContext(FontMetrics2 metrics, ChildItem item, TableDataSet dataSet)
        : base(metrics, item, dataSet)
    {
    }

    /// <summary>
    /// Resolves the value.
    /// </summary>
    /// <returns>The position.</returns>
    public override int ResolveValue()
    {
        // Returns the base class's PositionOf result for a false argument, unchanged. This class
        // holds no state of its own, so the result rests only on what the constructor passed to
        // the base.
        return this.PositionOf(false);
    }
}
