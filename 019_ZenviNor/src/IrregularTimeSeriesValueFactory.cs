/*
 * Supplies a new IFC4 irregular time series value entity on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class IrregularTimeSeriesValueFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        IIfcEntity entity = new IfcIrregularTimeSeriesValue4();
        return entity;
    }
}
