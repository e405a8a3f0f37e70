/// <summary>
/// Creates IfcWarpingConstantMeasure types.
/// </summary>
internal sealed class WarpingConstantFactory : IIfcTypeProvider
{
    /// <summary>
    /// Each call constructs and returns a new IFC4 warping constant measure type instance.
    /// </summary>
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Types.IfcWarpingConstantMeasure4();
    }
}
