/*
 * Returns a new IFC2X3 IfcSurfaceStyle2X3 entity per GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class IfcSurfaceStyle : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcSurfaceStyle2X3();
    }
}
