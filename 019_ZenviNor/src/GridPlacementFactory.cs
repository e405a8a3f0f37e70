/*
 * Returns a new IFC2X3 grid placement entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class GridPlacementFactory : IEntityProvider2
{
    public IIfcEntity GetEntity() { return new IfcGridPlacement2X3(); }
}
