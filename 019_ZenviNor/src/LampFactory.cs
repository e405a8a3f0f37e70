/*
 * Hands out a new IFC4X3 lamp entity on every GetEntity call.
 */
#nullable disable
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class LampFactory : IEntityProvider2
{
    public IIfcEntity GetEntity() => new IfcLamp4X3();
}
