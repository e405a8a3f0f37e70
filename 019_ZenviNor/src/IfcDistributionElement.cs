/*
 * Creates a new IFC4X3 distribution element entity on each call.
 */
#pragma warning disable

internal sealed class IfcDistributionElement : IEntityProvider2
{public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() { return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcDistributionElement4X3(); }
}
