/*
 * Creates a new IFC4 junction box type entity per call.
 */
#pragma warning disable

internal sealed class IfcJunctionBoxType : IEntityProvider2
{public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() { return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcJunctionBoxType4(); }
}
