/*
 * Creates a new IFC2X3 general profile properties entity on each call.
 */
#pragma warning disable

internal sealed class IfcGeneralProfileProperties : IEntityProvider2
{public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() { return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcGeneralProfileProperties2X3(); }
}
