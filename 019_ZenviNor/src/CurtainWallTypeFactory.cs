/*
 * Returns a fresh IfcCurtainWallType4 entity from every GetEntity call through IEntityProvider2.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class CurtainWallTypeFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcCurtainWallType4();
    }
}
