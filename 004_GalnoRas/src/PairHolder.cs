/// <summary>
/// Search Pair
/// </summary>
internal sealed class PairHolder<T>
    where T : ISearchCriteriaVisitor, new()
{
    private T first;
    private T second;

    /// <summary>
    /// Each side gets its own fresh visitor from T's parameterless constructor, so the two halves
    /// never share one.
    /// </summary>
    public PairHolder()
    {
        this.SetFirst(new T());
        this.SetSecond(new T());
    }

    public T GetFirst()
    {
        return this.first;
    }

    private void SetFirst(T value)
    {
        this.first = value;
    }

    public T GetSecond()
    {
        return this.second;
    }

    private void SetSecond(T value)
    {
        this.second = value;
    }

    /// <summary>
    /// Sends the left criterion to the first visitor and the right to the second; repeated calls
    /// reuse the same two visitors.
    /// </summary>
    public void ApplyTo(BinarySearchCriteria value)
    {
        value.Left.Accept(this.GetFirst());
        value.Right.Accept(this.GetSecond());
    }
}
