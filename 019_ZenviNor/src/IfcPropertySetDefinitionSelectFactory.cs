/// <summary>
/// Creates IfcPropertySetDefinitionSelect types.
/// </summary>
internal sealed class IfcPropertySetDefinitionSelectFactory : IIfcTypeProvider
{
    /// <summary>
    /// Creates the type.
    /// </summary>
    /// <returns>The <see cref="ZenviNor.FileFormats.Ifc.IIfcType"/>.</returns>
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType() => new ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPropertySetDefinitionSelect4X3();
}
