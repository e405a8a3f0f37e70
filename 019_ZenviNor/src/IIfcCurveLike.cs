/*
 * IFC geometric entity contract that adds only a mass query to its five base interfaces.
 */
using ZenviNor;
using ZenviNor.FileFormats.Ifc;

internal interface IIfcCurveLike : IIfcEntityWithRepresentation, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
{
    double GetMass();
}
