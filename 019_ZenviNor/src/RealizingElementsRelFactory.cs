/*
 * Supplies a new IFC4 connects-with-realizing-elements relationship entity on every call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class RealizingElementsRelFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcRelConnectsWithRealizingElements4();
    }
}
