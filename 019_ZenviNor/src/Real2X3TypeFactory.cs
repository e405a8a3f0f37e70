/// <summary>
/// Creates a new IFC2X3 real type value on each GetIfcType call.
/// </summary>
internal sealed class Real2X3TypeFactory : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcReal2X3();
    }
}
