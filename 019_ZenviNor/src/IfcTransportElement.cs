/*
 * Creates a new IFC4 transport element entity on each call.
 */
#pragma warning disable

internal sealed class IfcTransportElement : IEntityProvider2
{public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() { return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcTransportElement4(); }
}
