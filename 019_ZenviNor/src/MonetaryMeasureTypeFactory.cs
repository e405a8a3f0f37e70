using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

#nullable enable
/// <summary>
/// Supplies a new IFC2X3 monetary measure value for each call.
/// </summary>
internal sealed class MonetaryMeasureTypeFactory : IIfcTypeProvider
{
  public IIfcType GetIfcType() => new IfcMonetaryMeasure2X3();
}
