/*
 * Supplies a new IfcCraneRailAShapeProfileDef2X3 entity on every GetEntity call; nothing is
 * cached.
 */
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class IfcCraneRailAShapeProfileDef : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new IfcCraneRailAShapeProfileDef2X3();
    }
}
