using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

/// <summary>
/// Creates a new IFC4 trimmed curve entity per call.
/// </summary>
internal sealed class TrimmedCurveFactory2 : IEntityProvider2
{
    /// <summary>
    /// Возвращает результат работы делегата
    /// </summary>
    public IIfcEntity GetEntity()
    {
        return new IfcTrimmedCurve4();
    }
}
