/// <summary>
/// Gives the IFC 2x3 irregular time series entity.
/// </summary>
internal sealed class IrregularTimeSeriesFactory : IEntityProvider2
{
    // Creating a new ifc 2x3 implementation

    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcIrregularTimeSeries2X3();
    }
}
