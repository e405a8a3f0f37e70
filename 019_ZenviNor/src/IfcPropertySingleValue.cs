/*
 * Creates a new IFC4X3 property single value entity per call.
 */
#pragma warning disable

internal sealed class IfcPropertySingleValue : IEntityProvider2
{public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() { return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcPropertySingleValue4X3(); }
}
