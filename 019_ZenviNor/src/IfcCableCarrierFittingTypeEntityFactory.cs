/*
 * Supplies a new IFC4 IfcCableCarrierFittingType4 instance on each GetEntity call through
 * IEntityProvider2.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

/// <summary>
/// <para>Creates IfcCableCarrierFittingType entities.</para></summary>
internal sealed class IfcCableCarrierFittingTypeEntityFactory : IEntityProvider2
{
	public IIfcEntity GetEntity() => new IfcCableCarrierFittingType4();
}
