/*
 * Supplies a new IFC4 IfcDistributionChamberElement4 instance on each GetEntity call through the
 * IEntityProvider2 interface.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

/// <summary>
/// <para>Creates IfcDistributionChamberElement entities.</para></summary>
internal sealed class IfcDistributionChamberElementEntityFactory : IEntityProvider2
{
	public IIfcEntity GetEntity() => new IfcDistributionChamberElement4();
}
