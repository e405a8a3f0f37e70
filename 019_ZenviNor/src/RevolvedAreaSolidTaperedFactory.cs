/*
 * Supplies a new IFC4X3 tapered revolved area solid entity per call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class RevolvedAreaSolidTaperedFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcRevolvedAreaSolidTapered4X3();
    }
}
