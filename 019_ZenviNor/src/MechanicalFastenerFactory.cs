/*
 * Returns a fresh IfcMechanicalFastener2X3 entity from every GetEntity call through
 * IEntityProvider2.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class MechanicalFastenerFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcMechanicalFastener2X3();
    }
}
