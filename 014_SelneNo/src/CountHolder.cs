internal sealed class CountHolder : StyleValueBase
{
    private readonly int itemCount;

    private CountHolder(ValueCodeBase value)
        : base(value)
    {
        this.itemCount = (int)this.GetLength().wwq(1);
    }

    /// <summary>
    /// Creates a new instance from the specified value.
    /// </summary>
    internal static CountHolder Create(ValueCodeBase value)
    {
        return new CountHolder(value);
    }

    /// <summary>
    /// Gets the item count.
    /// </summary>
    public int GetItemCount()
    {
        return this.itemCount;
    }
}
