using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

/// <summary>
/// Creates a new IFC2X3 cable carrier segment type entity per call.
/// </summary>
internal sealed class CableCarrierSegmentFactory : IEntityProvider2
{
    /// <summary>
    /// Возвращает результат работы делегата
    /// </summary>
    public IIfcEntity GetEntity()
    {
        return new IfcCableCarrierSegmentType2X3();
    }
}
