/*
 * Supplies a new IFC2X3 rectangle hollow profile definition entity on each call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class IfcRectangleHollowProfileFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcRectangleHollowProfileDef2X3();
    }
}
