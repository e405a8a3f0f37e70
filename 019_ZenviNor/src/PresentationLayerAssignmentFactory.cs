/*
 * Supplies a new IFC4 presentation layer assignment entity on every call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class PresentationLayerAssignmentFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcPresentationLayerAssignment4();
    }
}
