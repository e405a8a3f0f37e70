/*
 * Supplies a new IfcCShapeProfileDef4X3 entity each time GetEntity is called.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class CShapeProfileFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcCShapeProfileDef4X3();
    }
}
