/*
 * Supplies a new IFC2X3 permeable covering properties entity on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class PermeableCoveringPropertiesFactory2 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcPermeableCoveringProperties2X3();
    }
}
