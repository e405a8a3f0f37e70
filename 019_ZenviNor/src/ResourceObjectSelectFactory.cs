/// <summary>
/// Returns a fresh IFC4 IfcResourceObjectSelect4 type instance on every call.
/// </summary>
internal sealed class ResourceObjectSelectFactory : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Types.IfcResourceObjectSelect4();
    }
}
