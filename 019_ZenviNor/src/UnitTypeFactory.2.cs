/// <summary>
/// Gives a new IFC 2x3 unit select value on each call.
/// </summary>
internal sealed class UnitTypeFactory : IIfcTypeProvider
{
    /// <summary>
    /// Creates a new instance of the type.
    /// </summary>
    /// <returns>The created type</returns>
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcUnit2X3();
    }
}
