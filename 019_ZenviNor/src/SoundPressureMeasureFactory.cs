/*
 * Supplies a new IfcSoundPressureMeasure2X3 type value on each GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

#nullable disable
internal sealed class SoundPressureMeasureFactory : IIfcTypeProvider
{
  public IIfcType GetIfcType() => new IfcSoundPressureMeasure2X3();
}
