/*
 * Supplies a new IFC4X3 positional light source entity instance on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.System;

internal sealed class LightSourcePositionalFactory2 : IEntityProvider2
{
	public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
	{
		return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcLightSourcePositional4X3();
	}
}
