/// <summary>
/// Returns a fresh IFC4X3 IfcFillStyleSelect4X3 type instance on every call.
/// </summary>
internal sealed class FillStyleSelect4X3Factory : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcFillStyleSelect4X3();
    }
}
