/*
 * Creates a fresh IfcDistributionChamberElement4X3 entity each time one is requested.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

#nullable disable
internal sealed class DistributionChamberElementFactory : IEntityProvider2
{
    public IIfcEntity GetEntity() => new IfcDistributionChamberElement4X3();
}
