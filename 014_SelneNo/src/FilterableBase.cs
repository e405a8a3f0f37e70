/// <summary>
/// A filter primitive that stores an input mode and a resolved node; ApplyFilter looks that node up
/// by name.
/// </summary>
internal abstract class FilterableBase : FilterPrimitive
{
    private FilterInput mode;
    private IStyledNode result;

    public FilterInput GetMode() => mode;

    public void SetMode(FilterInput value) => mode = value;

    public IStyledNode GetResult() => result;

    public void SetResult(IStyledNode value) => result = value;

    /// <summary>
    /// If neither the mode nor GetFormat() is FilterInput.Filter, the result is reset to null
    /// rather than left as it was.
    /// </summary>
    public void ApplyFilter(string dataStoragePath, ContainerNode2 factory) => SetResult(GetMode() == FilterInput.Filter || GetFormat() == FilterInput.Filter ? factory.FindByName(dataStoragePath) : null);
}
