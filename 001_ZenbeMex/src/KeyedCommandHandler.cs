/// <summary>
/// Handles three extra cell property names for TableCellPropertyReader by forwarding each to
/// NestedHandler; true marks a name as handled, and false leaves it unhandled.
/// </summary>
internal sealed class KeyedCommandHandler : TableCellPropertyReader
{
    internal KeyedCommandHandler(ReaderContext context) : base(context)
    {
    }

    protected override bool HandleUnknownProperty(string name, Cell2 cell, CellPropertyBag properties)
    {
        if (name == StringTable.Get(1247568809))
        {
            NestedHandler.Apply(cell, properties);
            return true;
        }

        // The last two names cast the bag to PropertyCollection, which throws InvalidCastException
        // if it is another type.
        if (name == StringTable.Get(1247568675))
        {
            NestedHandler.Apply(cell, (PropertyCollection)properties, NestedKind.First);
            return true;
        }

        if (name == StringTable.Get(1247568669))
        {
            NestedHandler.Apply(cell, (PropertyCollection)properties, NestedKind.Second);
            return true;
        }

        return false;
    }
}
