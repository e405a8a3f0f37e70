/*
 * Returns a new IFC2X3 structural point action entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class StructuralPointActionFactory2 : IEntityProvider2
{
    public IIfcEntity GetEntity() { return new IfcStructuralPointAction2X3(); }
}
