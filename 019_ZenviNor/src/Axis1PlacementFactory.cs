/*
 * Returns a new IFC2X3 axis-one placement entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class Axis1PlacementFactory : IEntityProvider2
{
    public IIfcEntity GetEntity() { return new IfcAxis1Placement2X3(); }
}
