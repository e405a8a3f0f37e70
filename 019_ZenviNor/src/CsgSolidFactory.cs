/*
 * Supplies a new IFC4 CSG solid entity on every call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class CsgSolidFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcCsgSolid4();
    }
}
