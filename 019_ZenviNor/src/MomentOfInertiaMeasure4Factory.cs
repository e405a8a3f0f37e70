using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

/// <summary>
/// Creates new <see cref="IfcMomentOfInertiaMeasure4"/> values.
/// </summary>
internal sealed class MomentOfInertiaMeasure4Factory : IIfcTypeProvider
{
    /// <summary>
    /// Returns a fresh value on every call; nothing is cached or shared.
    /// </summary>
    public IIfcType GetIfcType()
    {
        return new IfcMomentOfInertiaMeasure4();
    }
}
