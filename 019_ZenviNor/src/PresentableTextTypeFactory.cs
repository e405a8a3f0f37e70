/// <summary>
/// Returns a new IFC4 presentable text type on every call.
/// </summary>
internal sealed class PresentableTextTypeFactory:IIfcTypeProvider
{
public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
=>new ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPresentableText4();
}
