/*
 * Supplies a new IFC4 half-space solid entity on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class HalfSpaceSolidFactory2 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcHalfSpaceSolid4();
    }
}
