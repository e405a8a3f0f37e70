/// <summary>
/// Returns a new IFC4X3 specular roughness type on every call.
/// </summary>
internal sealed class SpecularRoughnessFactory:IIfcTypeProvider
{
public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
=>new ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcSpecularRoughness4X3();
}
