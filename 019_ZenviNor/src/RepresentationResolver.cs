/// <summary>
/// Casts the source to IGeometryEntity, which throws for other types, and resolves its geometry
/// through the shared TypeHandlerRegistry3.
/// </summary>
internal sealed class RepresentationResolver : IEntityConverter2
{
	public ItemCollections Convert(IIfcCollectionOwner source)
	{
		IGeometryEntity entity = (IGeometryEntity)source;
		return TypeHandlerRegistry3.GetInstance().Resolve((IIfcCollectionOwner)entity.GetGeometry());
	}
}
