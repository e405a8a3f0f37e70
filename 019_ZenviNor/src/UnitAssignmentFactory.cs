/*
 * Creates a new IfcUnitAssignment4X3 entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class UnitAssignmentFactory : IEntityProvider2
{
    public IIfcEntity GetEntity() { return new IfcUnitAssignment4X3(); }
}
