/*
 * Supplies a new IfcStructuralLoadSingleDisplacementDistortion4X3 entity each time GetEntity is
 * called.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class StructuralLoadDisplacementFactory3 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcStructuralLoadSingleDisplacementDistortion4X3();
    }
}
