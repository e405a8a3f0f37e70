/*
 * Supplies a new IFC2X3 IfcPointOnSurface2X3 instance on each GetEntity call through
 * IEntityProvider2.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

/// <summary>
/// <para>Creates IfcPointOnSurface entities.</para></summary>
internal sealed class IfcPointOnSurfaceEntityFactory : IEntityProvider2
{
	public IIfcEntity GetEntity() => new IfcPointOnSurface2X3();
}
