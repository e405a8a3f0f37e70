/*
 * Returns a new IFC2X3 electric generator type entity on each call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class ElectricGeneratorType2X3Factory : IEntityProvider2
{
    public IIfcEntity GetEntity() => new IfcElectricGeneratorType2X3();
}
