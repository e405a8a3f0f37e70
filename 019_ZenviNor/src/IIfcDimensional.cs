/*
 * Adds length and mass queries to the same five base interfaces that IIfcCurveLike extends.
 */
using ZenviNor;
using ZenviNor.FileFormats.Ifc;

internal interface IIfcDimensional : IIfcEntityWithRepresentation, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
{
    double GetLength();
    double GetMass();
}
