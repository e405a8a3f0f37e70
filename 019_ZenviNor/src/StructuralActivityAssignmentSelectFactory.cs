/// <summary>
/// Gives a new IFC 4 structural activity assignment select value on each call.
/// </summary>
internal sealed class StructuralActivityAssignmentSelectFactory : IIfcTypeProvider
{
    /// <summary>
    /// Creates a new instance of the type.
    /// </summary>
    /// <returns>The created type</returns>
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Types.IfcStructuralActivityAssignmentSelect4();
    }
}
