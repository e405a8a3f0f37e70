/// <summary>
/// Result type that hands its slot to the base and reports IColumnSet.Primary as Category.
/// </summary>
internal sealed class CategoryProvider : ResultBase
{
    public CategoryProvider(IListSlot slot) : base(slot)
    {
    }

    protected override IColumnSet Category { get { return IColumnSet.Primary; } }
}
