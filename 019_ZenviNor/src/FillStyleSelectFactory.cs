/// <summary>
/// Creates IfcFillStyleSelect types.
/// </summary>
internal sealed class FillStyleSelectFactory : IIfcTypeProvider
{
    /// <summary>
    /// Returns a new IFC2X3 type instance on every call.
    /// </summary>
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcFillStyleSelect2X3();
    }
}
