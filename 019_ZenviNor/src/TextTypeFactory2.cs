/// <summary>
/// Returns a new IFC4 IfcText type instance from each GetIfcType call.
/// </summary>
internal sealed class TextTypeFactory2 : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Types.IfcText4();
    }
}
