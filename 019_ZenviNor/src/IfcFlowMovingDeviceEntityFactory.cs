/*
 * Supplies a new IFC4X3 IfcFlowMovingDevice4X3 instance on each GetEntity call through
 * IEntityProvider2.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

/// <summary>
/// <para>Creates IfcFlowMovingDevice entities.</para></summary>
internal sealed class IfcFlowMovingDeviceEntityFactory : IEntityProvider2
{
	public IIfcEntity GetEntity() => new IfcFlowMovingDevice4X3();
}
