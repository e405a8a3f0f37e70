/// <summary>
/// Returns a new IfcBoxAlignment2X3 type instance on every GetIfcType call.
/// </summary>
internal sealed class BoxAlignment2X3TypeFactory : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcBoxAlignment2X3();
    }
}
