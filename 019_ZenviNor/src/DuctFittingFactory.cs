/*
 * Supplies a new IfcDuctFitting4 entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class DuctFittingFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcDuctFitting4();
    }
}
