/// <summary>
/// IFC curve entity that also reports its length, radius and start angle as doubles.
/// </summary>
interface IIfcBoundedCurve : IIfcEntityWithRepresentation, IGeometricItem, IIfcCollectionOwner, ZenviNor.FileFormats.Ifc.IIfcEntity, ZenviNor.IDrawingEntity
{
    double GetLength();
    double GetRadius();
    double GetStartAngle();
}
