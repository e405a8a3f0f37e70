/// <summary>
/// Creates a fresh IfcCurveStyleFontPattern4X3 entity from the IFC4X3 entity set on every call.
/// </summary>
internal sealed class CurveStyleFontPatternFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcCurveStyleFontPattern4X3();
    }
}
