/// <summary>
/// Base for comparing two nodes under a FilterOperator; the two-argument Compare passes null as the
/// third argument.
/// </summary>
internal abstract class PairComparerBase
{
    internal FilterOperator OwnerContext;
    public abstract bool Compare(Node a, Node b, FlagHolder2 c);
    public PairComparerBase(FilterOperator a)
    {
        this.OwnerContext = a;
    }
    public bool Compare(Node a, Node b)
    {
        return this.Compare(a, b, null);
    }
}
