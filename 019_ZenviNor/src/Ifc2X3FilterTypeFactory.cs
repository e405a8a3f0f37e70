/*
 * Creates a new IfcFilterType2X3 entity each time GetEntity is called.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class Ifc2X3FilterTypeFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcFilterType2X3();
    }
}
