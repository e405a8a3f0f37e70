/*
 * Each GetEntity call returns a new IFC4X3 rectangle hollow profile definition entity.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class Ifc4x3RectangleHollowProfileFactory : IEntityProvider2
{
    public IIfcEntity GetEntity() {
        return new IfcRectangleHollowProfileDef4X3();
    }
}
