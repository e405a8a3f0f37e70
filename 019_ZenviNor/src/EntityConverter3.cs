/// <summary>
/// Resolves collections for the object returned by the geometry entity's accessor, using the shared
/// TypeHandlerRegistry3 instance. Items that are not IGeometryEntity2 fail the cast.
/// </summary>
internal class EntityConverter3 : IEntityConverter2
{
	public virtual ItemCollections Convert(IIfcCollectionOwner item)
	{
		IGeometryEntity2 entity = (IGeometryEntity2)item;
		return TypeHandlerRegistry3.GetInstance().Resolve((IIfcCollectionOwner)entity.__n8aeb38babfdbe93c7257df24());
	}
}
