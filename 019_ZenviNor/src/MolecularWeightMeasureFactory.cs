/// <summary>
/// Returns a new IFC2X3 molecular weight measure type on every call.
/// </summary>
internal sealed class MolecularWeightMeasureFactory:IIfcTypeProvider
{
public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
=>new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcMolecularWeightMeasure2X3();
}
