internal sealed partial class ItemFactory
{
    public ItemFactory()
    {
    }

    /// <summary>
    /// Turns the collection into a node with brgg and then dispatches it exactly as CreateFromNode
    /// does.
    /// </summary>
    internal static ArrayMapper CreateFromContext(Collection2 collection, NodeGroup group, int elementCount, DocumentContext5 context)
    {
        return CreateFromNode(brgg(collection, context), group, elementCount, context);
    }

    internal static ArrayMapper CreateFromNode(ByteItem node, NodeGroup group, int elementCount, DocumentContext5 context)
    {
        // Dispatch order: an ErrorMessage is resolved by its enam() string, a NodeGroup goes to
        // the brgg overload, and anything else, null included, gets a DefaultItem.
        if (node is ErrorMessage message)
        {
            return CreateByName(message.enam(), group, elementCount);
        }

        if (node is NodeGroup nodeGroup)
        {
            return brgg(nodeGroup, group, elementCount, context);
        }

        return new DefaultItem(elementCount, group);
    }

    /// <summary>
    /// Compares against four table names in turn; the first match picks the mapper and an unmatched
    /// name falls back to DefaultItem. PositionElement is the only result built without
    /// elementCount.
    /// </summary>
    internal static ArrayMapper CreateByName(string name, NodeGroup group, int elementCount)
    {
        if (name == StringTable.cgza(1246907359))
        {
            return new Vector4Mapper(elementCount, group);
        }

        if (name == StringTable.cgza(1246907378))
        {
            return new ScalarVector4Converter(elementCount, group);
        }

        if (name == StringTable.cgza(1246907332))
        {
            return new CmykToRgbConverter(elementCount, group);
        }

        if (name == StringTable.cgza(1246956256))
        {
            return new PositionElement(group);
        }

        return new DefaultItem(elementCount, group);
    }

    internal static bool HasKeyEntry(Collection2 collection)
    {
        return collection.aaid().ContainsKey(StringTable.cgza(1246909542));
    }

    private static ArrayMapper CreateFromComponentCount(IntegerObject components, int elementCount, NodeGroup group)
    {
        // A null components or a null dtsm() leaves count empty. Counts 1, 3 and 4 select
        // ScalarVector4Converter, Vector4Mapper and CmykToRgbConverter; any other count returns
        // null rather than a DefaultItem.
        long? count = components?.dtsm();
        if (count.HasValue)
        {
            switch (count.Value)
            {
                case 1L:
                    return new ScalarVector4Converter(elementCount, group);
                case 3L:
                    return new Vector4Mapper(elementCount, group);
                case 4L:
                    return new CmykToRgbConverter(elementCount, group);
            }
        }

        return null;
    }
}
