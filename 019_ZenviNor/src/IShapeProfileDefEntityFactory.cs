/*
 * Provider that returns a new IFC4 IfcIShapeProfileDef entity on every call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class IShapeProfileDefEntityFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcIShapeProfileDef4();
    }
}
