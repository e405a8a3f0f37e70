/// <summary>
/// Returns a new IFC4 classification select type on every call.
/// </summary>
internal sealed class ClassificationSelectFactory:IIfcTypeProvider
{
public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
=>new ZenviNor.FileFormats.Ifc.IFC4.Types.IfcClassificationSelect4();
}
