/*
 * Returns a new IFC4 linear force structural load entity on each call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class StructuralLoadLinearForce4Factory : IEntityProvider2
{
    public IIfcEntity GetEntity() => new IfcStructuralLoadLinearForce4();
}
