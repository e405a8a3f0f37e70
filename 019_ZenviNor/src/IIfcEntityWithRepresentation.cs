/*
 * An IFC entity that is also a geometric item and a collection owner, and exposes its linked
 * representation.
 */
using ZenviNor;
using ZenviNor.FileFormats.Ifc;

internal interface IIfcEntityWithRepresentation : IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity {

	IIfcLinkedEntity GetRepresentation();
}
