/// <summary>
/// Supplies a new IFC4X3 cable carrier fitting entity on every GetEntity call.
/// </summary>
internal sealed class CableCarrierFittingFactory2 : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcCableCarrierFitting4X3();
    }
}
