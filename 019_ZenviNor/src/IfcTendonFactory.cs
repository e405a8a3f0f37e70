/*
 * Returns a new IFC2X3 tendon entity on every call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class IfcTendonFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcTendon2X3();
    }
}
