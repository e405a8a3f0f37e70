/// <summary>
/// Creates a new IFC2X3 text font name type value on each GetIfcType call.
/// </summary>
internal sealed class TextFontNameTypeFactory : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcTextFontName2X3();
    }
}
