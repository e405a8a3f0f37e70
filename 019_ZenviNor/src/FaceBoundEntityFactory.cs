/*
 * Returns a new IfcFaceBound2X3 entity on each IEntityProvider2.GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class FaceBoundEntityFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcFaceBound2X3();
    }
}
