internal abstract partial class ComparerBase
{
    internal FilterOperator filter;

    public ComparerBase(FilterOperator filterOperator)
    {
        filter = filterOperator;
    }

    /// <summary>
    /// Forwards both items to CompareItems with two zero arguments and returns its result
    /// unchanged.
    /// </summary>
    public bool AreEqual(EnumerationItem first, EnumerationItem second)
    {
        return CompareItems(0, 0, first, second);
    }
}
