/*
 * Returns a new IFC4X3 coordinate-reference-system select type on each call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

internal sealed class CoordinateReferenceSystemSelectFactory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcCoordinateReferenceSystemSelect4X3();
	}
}
