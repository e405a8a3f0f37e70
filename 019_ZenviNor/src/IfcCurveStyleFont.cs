/// <summary>
/// Returns a new IFC 4x3 curve style font entity per call.
/// </summary>
internal sealed class IfcCurveStyleFont : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcCurveStyleFont4X3();
    }
}
