/*
 * Supplies a new IfcBoiler4 entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class BoilerFactory2 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcBoiler4();
    }
}
