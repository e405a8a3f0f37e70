/*
 * A topological IFC entity that owns a collection of related block entities.
 */
using ZenviNor;
using ZenviNor.FileFormats.Ifc;

internal interface IIfcRelatedObject : ITopologicalItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity {

	IfcCollection<IBlockEntity> GetRelatedItems();
}
