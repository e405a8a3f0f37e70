using ZenviNor.FileFormats.Ifc.IFC4.Types;

/// <summary>The factory of the IfcDerivedMeasureValue4 type</summary>
internal sealed class DerivedMeasureValue4Factory : IIfcTypeProvider
{
    /// <summary>Support function to create the instance of the associated type</summary>
    /// <returns>The new instance of the IfcDerivedMeasureValue4 type</returns>
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        // Returns a new, empty instance each time; nothing is shared or cached between calls.
        return new ZenviNor.FileFormats.Ifc.IFC4.Types.IfcDerivedMeasureValue4();
    }
}
