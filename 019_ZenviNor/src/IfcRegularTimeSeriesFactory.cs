using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

/// <summary>
/// Factory that supplies a fresh IfcRegularTimeSeries2X3 entity on every call.
/// </summary>
internal sealed class IfcRegularTimeSeriesFactory : IEntityProvider2
{
    /// <summary>
    /// Creates an instance of the object.<para />
    /// </summary>
    public IIfcEntity GetEntity()
    {
        return new IfcRegularTimeSeries2X3();
    }
}
