/*
 * Supplies a new IFC4X3 SI unit entity on every call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class SiUnitEntityFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcSIUnit4X3();
    }
}
