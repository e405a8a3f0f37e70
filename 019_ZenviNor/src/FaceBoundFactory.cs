/*
 * Supplies a new IFC4X3 face bound entity per call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class FaceBoundFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcFaceBound4X3();
    }
}
