/*
 * IFC curve entity that exposes a nested collection of collections of scalar values.
 */
using ZenviNor.FileFormats.Ifc;

internal interface IIfcCollectionHolder2 : ICurveEntity, ICurve, IGeometricItem, IIfcCollectionOwner, IIfcEntity, ZenviNor.IDrawingEntity
{
	IfcCollection<IfcCollection<IScalarValue2>> GetCollections();
}
