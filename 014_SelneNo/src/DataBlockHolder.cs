internal sealed class DataBlockHolder
{
    /// <summary>The held block.</summary>
    private TypedItemList block;

    /// <summary>Initializes a new instance of the <see cref="DataBlockHolder"/> class. </summary>
    public DataBlockHolder()
    {
        block = new TypedItemList();
    }

    /// <summary>Gets the held block.</summary>
    internal TypedItemList GetBlock()
    {
        return block;
    }
}
