/*
 * Returns a new IfcTextStyleTextModel2X3 entity on every GetEntity call and keeps no state.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class IfcTextStyleTextModel2X3Factory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcTextStyleTextModel2X3();
    }
}
