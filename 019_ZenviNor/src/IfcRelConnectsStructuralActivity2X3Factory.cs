/*
 * Returns a new IfcRelConnectsStructuralActivity2X3 entity on every GetEntity call and keeps no
 * state.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class IfcRelConnectsStructuralActivity2X3Factory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcRelConnectsStructuralActivity2X3();
    }
}
