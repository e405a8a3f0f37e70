/*
 * IFC geometric entity that reports its width and height as doubles.
 */
using ZenviNor;
using ZenviNor.FileFormats.Ifc;

internal interface IIfcSizedEntity : IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
{
	double GetWidth();

	double GetHeight();
}
