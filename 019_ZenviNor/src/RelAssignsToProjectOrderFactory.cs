/*
 * Supplies a new IfcRelAssignsToProjectOrder2X3 entity each time GetEntity is called.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class RelAssignsToProjectOrderFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcRelAssignsToProjectOrder2X3();
    }
}
