/*
 * IFC entity with a representation, whose profile reports width, height and depth as doubles.
 */
using ZenviNor;
using ZenviNor.FileFormats.Ifc;

internal interface IIfcProfileEntity : IIfcEntityWithRepresentation, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
{
	double GetProfileWidth();

	double GetProfileHeight();

	double GetProfileDepth();
}
