/// <summary>
/// Creates IfcAppliedValueSelect types.
/// </summary>
internal sealed class IfcAppliedValueSelectFactory : IIfcTypeProvider
{
    /// <summary>
    /// Creates the type.
    /// </summary>
    /// <returns>The <see cref="ZenviNor.FileFormats.Ifc.IIfcType"/>.</returns>
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType() => new ZenviNor.FileFormats.Ifc.IFC4.Types.IfcAppliedValueSelect4();
}
