/*
 * Supplies a new IfcRamp4X3 entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class RampFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcRamp4X3();
    }
}
