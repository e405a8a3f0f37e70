/// <summary>
/// Returns a new IfcTextTransformation2X3 type instance on every GetIfcType call.
/// </summary>
internal sealed class TextTransformation2X3TypeFactory : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcTextTransformation2X3();
    }
}
