using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

/// <summary>
/// Factory of IType interface.
/// </summary>
internal sealed class VaporPermeabilityMeasureTypeFactory : IIfcTypeProvider
{
    /// <summary>
    /// Each call returns a new IfcVaporPermeabilityMeasure4 instance; nothing is cached.
    /// </summary>
    public IIfcType GetIfcType()
    {
        return new IfcVaporPermeabilityMeasure4();
    }
}
