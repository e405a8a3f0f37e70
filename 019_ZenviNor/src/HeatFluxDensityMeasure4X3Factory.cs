using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

/// <summary>The factory of the IfcHeatFluxDensityMeasure4X3 type</summary>
internal sealed class HeatFluxDensityMeasure4X3Factory : IIfcTypeProvider
{
    /// <summary>Support function to create the instance of the associated type</summary>
    /// <returns>The new instance of the IfcHeatFluxDensityMeasure4X3 type</returns>
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        // Returns a new, empty instance each time; nothing is shared or cached between calls.
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcHeatFluxDensityMeasure4X3();
    }
}
