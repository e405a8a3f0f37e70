/// <summary>
/// Process resets depth to zero, runs the subclass's TryApply, and on success marks the source's
/// current sentences with GetTarget's end kind. GetWeightedDepth multiplies depth by GetFactor's
/// numeric value.
/// </summary>
internal abstract class MarkupScannerBase
{
    private int depth = 0;

    protected abstract bool TryApply(Source source);

    protected abstract RuleCategory GetFactor();

    protected abstract EndKind GetTarget();

    internal bool Process(Source source)
    {
        this.depth = 0;
        if (this.TryApply(source))
        {
            source.GetCurrentSentences().MarkEnd(this.GetTarget());
            return true;
        }
        return false;
    }

    internal int GetDepth()
    {
        return this.depth;
    }

    internal void SetDepth(int value)
    {
        this.depth = value;
    }

    internal int GetWeightedDepth()
    {
        return this.depth * (int)this.GetFactor();
    }
}
