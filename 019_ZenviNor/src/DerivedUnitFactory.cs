/*
 * Produces a new IfcDerivedUnit4X3 entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class DerivedUnitFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcDerivedUnit4X3();
    }
}
