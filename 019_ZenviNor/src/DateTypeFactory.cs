/// <summary>
/// Hands out a new IFC4 IfcDate type instance on every GetIfcType call.
/// </summary>
internal sealed class DateTypeFactory : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Types.IfcDate4();
    }
}
