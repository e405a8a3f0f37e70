/*
 * Entity provider that returns a new IfcSweptDiskSolid4X3 entity from the IFC4X3 set on every
 * GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class SweptDiskSolidEntityFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcSweptDiskSolid4X3();
    }
}
