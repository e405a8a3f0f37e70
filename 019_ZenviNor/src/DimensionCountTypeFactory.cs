/*
 * Supplies a new IFC2X3 dimension count type instance on every GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.System;

internal sealed class DimensionCountTypeFactory : IIfcTypeProvider
{
	public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
	{
		return new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcDimensionCount2X3();
	}
}
