/*
 * Creates a fresh IFC4 IfcFlowController4 entity on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class IfcFlowController : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcFlowController4();
    }
}
