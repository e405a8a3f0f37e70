/// <summary>
/// Counts Visit calls without looking at the node; GetCounter returns the total, which starts at
/// zero.
/// </summary>
internal sealed class CounterTracker : IVisitor4
{
    private int counter;

    internal int GetCounter()
    {
        return this.counter;
    }

    public void Visit(VisitableNode node)
    {
        this.counter++;
    }
}
