/*
 * Supplies a set of TiffTagWriter2 handlers. Create returns a fresh provider, and GetEntityTypes
 * builds a new list of sixteen new handler instances on every call, so callers may change the list
 * without affecting later calls.
 */
using System.Collections.Generic;

/// <internal/>
internal sealed class HandlerProvider
{
    public static HandlerProvider Create()
    {
        return new HandlerProvider();
    }

    /// <internal/>
    public IList<TiffTagWriter2> GetEntityTypes()
    {
        return new List<TiffTagWriter2>()
        {
            new ShapeSerializer5(),
            new NodeSerializer2(),
            new MetadataSerializer(),
            new GwjSerializer(),
            new ContainerSerializer(),
            new PropertyHandler(),
            new cpu(),
            new TypedValueSerializer2(),
            new ImageItemHandler(),
            new ObjectPropertySerializer(),
            new ShapePropertyHandler(),
            new LayoutRecordSerializer(),
            new OjuEntityFactory(),
            new EntityConverter5(),
            new ImageSerializer(),
            new EntityHandler()
        };
    }
}
