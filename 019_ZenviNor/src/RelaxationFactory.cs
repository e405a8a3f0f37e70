/*
 * Supplies a new IfcRelaxation2X3 entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class RelaxationFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcRelaxation2X3();
    }
}
