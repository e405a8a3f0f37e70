/*
 * Creates a fresh IfcBeamType4 entity each time one is requested.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

#nullable disable
internal sealed class BeamTypeFactory : IEntityProvider2
{
    public IIfcEntity GetEntity() => new IfcBeamType4();
}
