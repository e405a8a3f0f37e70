using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

/// <summary>
/// Default implementation of specification interface
/// </summary>
/// <remarks>
/// IFC specification 4x3 version interface implementation
/// </remarks>
internal sealed class IsothermalMoistureCapacityMeasureFactory : IIfcTypeProvider
{
    /// <returns>IfcIsothermalMoistureCapacityMeasure4X3 object which contains specification implementation</returns>
    public IIfcType GetIfcType()
    {
        // Each call builds a new IFC4x3 isothermal moisture capacity measure type instance.
        return new IfcIsothermalMoistureCapacityMeasure4X3();
    }
}
