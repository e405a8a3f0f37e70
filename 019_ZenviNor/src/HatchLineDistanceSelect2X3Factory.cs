using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

/// <summary>
/// Creates new <see cref="IfcHatchLineDistanceSelect2X3"/> values.
/// </summary>
internal sealed class HatchLineDistanceSelect2X3Factory : IIfcTypeProvider
{
    /// <summary>
    /// Returns a fresh value on every call; nothing is cached or shared.
    /// </summary>
    public IIfcType GetIfcType()
    {
        return new IfcHatchLineDistanceSelect2X3();
    }
}
