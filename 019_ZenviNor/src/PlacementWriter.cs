internal sealed class PlacementWriter : ForwardingHandler
{
    /// <summary>
    /// Keeps the current page origin and replaces only the size with the entity's value, then
    /// rebuilds the mapping transform to match.
    /// </summary>
    protected override void Process(FileCacheKey key, DeviceContext context)
    {
        KeyedEntity entity = (KeyedEntity)key;
        IntRectangle current = context.GetPageTransform();
        context.SetPageTransform(new IntRectangle(current.GetLocation(), entity.GetSource().fddm()));
        context.UpdateMappingTransform();
    }
}
