/*
 * Returns a new IfcCompoundPlaneAngleMeasure4X3 instance on each GetIfcType call, never a shared
 * one.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

internal sealed class Ifc4X3CompoundPlaneAngleFactory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcCompoundPlaneAngleMeasure4X3();
	}
}
