/*
 * Supplies a new IfcMechanicalFastenerType4 entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class MechanicalFastenerTypeFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcMechanicalFastenerType4();
    }
}
