/*
 * Creates a new IfcTankType2X3 entity each time GetEntity is called.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class Ifc2X3TankTypeFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcTankType2X3();
    }
}
