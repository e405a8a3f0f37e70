/// <summary>
/// Returns a fresh IFC4X3 IfcDuration4X3 type instance on every call.
/// </summary>
internal sealed class Duration4X3Factory : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcDuration4X3();
    }
}
