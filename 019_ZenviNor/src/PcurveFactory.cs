/*
 * Creates a new IFC4X3 pcurve entity instance whenever GetEntity is called.
 */
#nullable disable
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class PcurveFactory : IEntityProvider2
{
    public IIfcEntity GetEntity() => new IfcPcurve4X3();
}
