/*
 * Supplies a new IfcCircleHollowProfileDef2X3 instance each time an entity is requested.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

#pragma warning disable CS1591
internal sealed class CircleHollowProfileDefFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcCircleHollowProfileDef2X3();
    }
}
#pragma warning restore CS1591
