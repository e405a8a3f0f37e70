/*
 * Factories that each return a new IFC2X3 object: one supplies the pressure measure type, the
 * others supply entities for control assignment relations, virtual elements and surface style
 * rendering.
 */
using System.Runtime.CompilerServices;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

internal sealed class PressureMeasureTypeFactory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcPressureMeasure2X3();
	}
}
internal sealed class RelAssignsToControlFactory2 : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcRelAssignsToControl2X3();
	}
}
internal sealed class VirtualElementFactory3 : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcVirtualElement2X3();
	}
}
internal sealed class SurfaceStyleRenderingFactory2 : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcSurfaceStyleRendering2X3();
	}
}
