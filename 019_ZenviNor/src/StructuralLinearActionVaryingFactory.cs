/*
 * Creates a new IfcStructuralLinearActionVarying2X3 entity on every single GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class StructuralLinearActionVaryingFactory : IEntityProvider2
{
    public IIfcEntity GetEntity() { return new IfcStructuralLinearActionVarying2X3(); }
}
