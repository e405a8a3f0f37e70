using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

/// <summary>
/// Creates a new IFC4X3 action request entity per call.
/// </summary>
internal sealed class ActionRequestFactory : IEntityProvider2
{
    /// <summary>
    /// Возвращает результат работы делегата
    /// </summary>
    public IIfcEntity GetEntity()
    {
        return new IfcActionRequest4X3();
    }
}
